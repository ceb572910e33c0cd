// Stand-in for Photon PUN classic's PhotonNetwork, Room and PhotonPlayer: a plain stand-in, no server. The
// game's server is not rebuilt: connecting opens a room of one on this machine and this client is its
// master. Replies of the "server" (PUN's callbacks, sent by name to every active object as PUN does, and
// RPCs that go through the server) arrive in the next frame, from a hidden object like PUN's PhotonMono.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
    /// <summary>Set by a test: connecting fails, as with no network (the host has no network to lose).</summary>
    public static bool connectFails;

    static readonly PhotonPlayer player = new PhotonPlayer();
    static PhotonHandler handler;

    public static bool connected { get { return handler != null && handler.connected; } }
    public static Room room { get { return handler != null ? handler.room : null; } }
    public static bool isMasterClient { get { return room != null; } }
    public static PhotonPlayer masterClient { get { return room != null ? player : null; } }
    internal static PhotonMessageInfo info { get { return new PhotonMessageInfo { sender = player }; } }

    public static void ConnectUsingSettings(string gameVersion)
    {
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        if (connectFails)
        {
            Reply(() => SendMonoMessage("OnFailedToConnectToPhoton"));
            Reply(() => SendMonoMessage("OnDisconnectedFromPhoton"));
        }
        else
        {
            Reply(() => { handler.connected = true; SendMonoMessage("OnJoinedLobby"); });
        }
    }

    /// <summary>No other room is open on this machine, so a random join always fails.</summary>
    public static void JoinRandomRoom() { Reply(() => SendMonoMessage("OnPhotonRandomJoinFailed")); }

    public static void CreateRoom(string roomName) { Reply(() => { handler.room = new Room(); SendMonoMessage("OnJoinedRoom"); }); }

    public static void LeaveRoom()
    {
        if (handler != null) handler.room = null;
    }

    /// <summary>Leaves the room and drops what the server had not answered yet.</summary>
    public static void Disconnect()
    {
        if (handler == null) return;
        bool wasConnected = handler.connected;
        handler.incoming.Clear();
        handler.connected = false;
        handler.room = null;
        if (wasConnected) Reply(() => SendMonoMessage("OnDisconnectedFromPhoton"));
    }

    /// <summary>Makes the prefab registered under that name; each of its views gets a new id and belongs to this client.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (room == null || prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate(" + prefabName + ") failed: not in a room, or no such prefab in Resources");
            return null;
        }
        // Set on the prefab before the copy, as PUN does, so that the copy's Awake sees them.
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        foreach (PhotonView view in views)
        {
            view.viewID = ++handler.lastViewID;
            view.isMine = true;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in views)
        {
            view.viewID = 0;
            view.isMine = false;
        }
        return go;
    }

    /// <summary>Another client's copy of an object of this client, as a player who joins now makes it: the same
    /// view ids, not owned here; the room's buffered RPCs of those views reach it in the next frame.</summary>
    public static GameObject InstantiateCopy(GameObject original)
    {
        GameObject copy = UnityEngine.Object.Instantiate(original);
        foreach (PhotonView view in copy.GetComponentsInChildren<PhotonView>(true))
        {
            view.isMine = false;
            foreach (KeyValuePair<int, Action<PhotonView>> rpc in room.buffered)
                if (rpc.Key == view.viewID) Reply(() => { if (view != null) rpc.Value(view); });
        }
        return copy;
    }

    public static void Destroy(PhotonView view) { UnityEngine.Object.Destroy(view.gameObject); }

    internal static void Reply(Action reply) { handler.incoming.Add(reply); }

    static void SendMonoMessage(string method)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) go.SendMessage(method);
    }
}

public class Room
{
    public bool IsOpen = true;
    public bool IsVisible = true;
    public int MaxPlayers;
    public int PlayerCount { get { return 1; } }
    public int playerCount { get { return PlayerCount; } }
    /// <summary>The RPCs sent to AllBuffered or OthersBuffered, by view id, for the players who join later.</summary>
    internal readonly List<KeyValuePair<int, Action<PhotonView>>> buffered = new List<KeyValuePair<int, Action<PhotonView>>>();
}

public class PhotonPlayer
{
}

/// <summary>PUN's hidden PhotonMono object: delivers the server's replies and sends the observed views.</summary>
class PhotonHandler : MonoBehaviour
{
    internal bool connected;
    internal Room room;
    internal int lastViewID = 1000;
    internal readonly List<Action> incoming = new List<Action>();
    float nextSend;

    void Update()
    {
        // Only what arrived before this frame; a reply that throws leaves the rest for the next frame.
        for (int n = incoming.Count; n > 0 && incoming.Count > 0; n--)
        {
            Action reply = incoming[0];
            incoming.RemoveAt(0);
            reply();
        }
        if (room != null && Time.time >= nextSend)
        {
            nextSend = Time.time + 0.1f;
            foreach (PhotonView view in FindObjectsOfType<PhotonView>())
                if (view.isMine) view.Serialize();
        }
    }
}
