/*
 * Matchmaking runs as a chain: Connect starts it, Photon's OnJoinedLobby asks for a random room,
 * and a failed random join creates one. Each stage's state string goes out through Report, which
 * drops it when no listener has set the callback.
 */
using UnityEngine;

/// <summary>
/// Connects to Photon and joins a quick-match room, or creates one when none is open, reporting each step
/// through PhotonEventHandler.myCallback. Photon's callbacks reach it by name.
/// </summary>
public class PhotonConnectionManager : MonoBehaviour
{
    public static PhotonConnectionManager instance;

    void Awake()
    {
        // The instance that wakes last takes the static reference; an earlier one is not
        // destroyed.
        instance = this;
    }

    public void Connect()
    {
        Report(CentralVariables.CallBacks.Connecting);
        PhotonNetwork.ConnectUsingSettings("1.0");
    }

    public void DisableConnection()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
    }

    void OnJoinedLobby()
    {
        Report(CentralVariables.CallBacks.WaitingForRoom);
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        // A null name lets Photon name the room itself, so the next player's random join can find
        // it.
        PhotonNetwork.CreateRoom(null);
    }

    void OnJoinedRoom()
    {
        Report(CentralVariables.CallBacks.RoomJoined);
    }

    void OnPhotonPlayerConnected()
    {
        Report(CentralVariables.CallBacks.OpponentFound);
    }

    void OnPhotonPlayerDisconnected()
    {
        Report(CentralVariables.CallBacks.OpponentDisconneted);
    }

    void OnFailedToConnectToPhoton()
    {
        Report(CentralVariables.CallBacks.NetworkIssue);
    }

    void OnDisconnectedFromPhoton()
    {
        Report(CentralVariables.CallBacks.Disconnected);
    }

    void Report(string state)
    {
        if (PhotonEventHandler.myCallback != null)
        {
            PhotonEventHandler.myCallback(state);
        }
    }
}
