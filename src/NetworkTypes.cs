/*
 * Declares networking option enums and two interfaces: one for objects that write and read their
 * state through a PhotonStream, one for a pool that creates and removes prefab instances by id.
 * Several enums are byte-backed with explicit numbers, so those values are fixed rather than
 * following declaration order.
 */
using UnityEngine;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}

public enum JoinMode : byte
{
    Default = 0,
    CreateIfNotExists = 1,
    JoinOrRejoin = 2,
    RejoinOnly = 3
}

internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}

/// <summary>
/// Value 1 is not used; SqlLobby is 2.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}

public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}

public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}

public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full
}

/// <summary>
/// Flags enum: GameAndActor equals Game | Actor, 1 | 2 = 3, so flag tests against it see both bits.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = 3
}

public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2
}

public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}
