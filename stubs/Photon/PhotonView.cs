// Stand-in for Photon PUN classic's PhotonView, Photon.MonoBehaviour, PhotonTargets, PunRPC, PhotonStream and
// PhotonMessageInfo: a plain stand-in, no server (see PhotonNetwork.cs). An RPC calls the [PunRPC] methods of
// that name on the view's object. Other clients' copies of an object are views with the same view id: in
// the room of one there are none, so "Others" reaches nobody and nothing is sent to observe, unless the
// host's join command makes such a copy (PhotonNetwork.InstantiateCopy), which the buffered RPCs reach too.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

namespace ExitGames.Client.Photon
{
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class PhotonStream
{
    public bool isWriting;
    internal readonly List<object> data;
    int next;

    internal PhotonStream(bool write, List<object> incoming)
    {
        isWriting = write;
        data = incoming ?? new List<object>();
    }

    public void SendNext(object obj) { data.Add(obj); }
    public object ReceiveNext() { return data[next++]; }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public bool isMine;
    /// <summary>What this view observes, as set in the inspector.</summary>
    public List<Component> ObservedComponents = new List<Component>();

    /// <summary>This client is the master, so All and MasterClient run here at once; AllViaServer comes back next frame.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("RPC " + methodName + " not sent: RPCs can only be sent in rooms");
            return;
        }
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.MasterClient)
            Execute(methodName, parameters);
        if (target == PhotonTargets.AllViaServer)
            PhotonNetwork.Reply(() => { if (this != null) Execute(methodName, parameters); });
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered)
            PhotonNetwork.room.buffered.Add(new KeyValuePair<int, System.Action<PhotonView>>(viewID, view => view.Execute(methodName, parameters)));
        if (target != PhotonTargets.MasterClient)
            foreach (PhotonView copy in Copies())
                PhotonNetwork.Reply(() => { if (copy != null) copy.Execute(methodName, parameters); });
    }

    void Execute(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && m.GetParameters().Length == parameters.Length)
                {
                    found = true;
                    try { m.Invoke(mb, parameters); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute");
    }

    List<PhotonView> Copies()
    {
        var copies = new List<PhotonView>();
        foreach (PhotonView view in FindObjectsOfType<PhotonView>())
            if (view != this && viewID != 0 && view.viewID == viewID) copies.Add(view);
        return copies;
    }

    /// <summary>One send: the owner writes each observed component and every copy reads it in the same order.</summary>
    internal void Serialize()
    {
        List<PhotonView> copies = Copies();
        if (copies.Count == 0) return; // PUN sends nothing while no one else is in the room
        for (int i = 0; i < ObservedComponents.Count; i++)
        {
            var stream = new PhotonStream(true, null);
            ((IPunObservable)ObservedComponents[i]).OnPhotonSerializeView(stream, PhotonNetwork.info);
            foreach (PhotonView copy in copies)
                ((IPunObservable)copy.ObservedComponents[i]).OnPhotonSerializeView(new PhotonStream(false, stream.data), PhotonNetwork.info);
        }
    }
}
