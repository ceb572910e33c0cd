using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using JalriTec;

/// <summary>
/// This is the Player Photon Networking Sync Controller. It takes care of moving the players over different devices
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class PlayerNetworkController : Photon.MonoBehaviour, IPunObservable
{

    public Stats stat;
    public HealthUI health;
    MultiplayerUIController mulUI;
    public InventoryGunController gunController;
    public NPCScript npc;
    public PlayerInputController inputController;
    // On our own characterControll we have our own List which helps us sort inputs without reading the manager.
    private List<InputManager.Axis> listOfAxis;

    private string name = "Test";
    private float value;
    private float x, y, z, tempVal;
    private bool tempValbool;

    private float px, py, pz;
    private float rx, ry, rz;
    private float initialHealth;
    AreaChange areaChangeStormEye;
    bool isMaster;
    private void Awake()
    {
        // Captured in Awake, before any Start runs, so it holds the health value set on the
        // prefab; stat must be assigned in the inspector.
        initialHealth = stat.health;
    }
    void Start()
    {
        
        areaChangeStormEye = FindObjectOfType<AreaChange>();
        mulUI = FindObjectOfType<MultiplayerUIController>();
    }

    /// <summary>
    ///private variable when declared need only once to be declared to use it
    ///this code has a low running frequency as unlike updates that run every frame, OnPhotonSerializeView function 
    ///run on demand that is by forced or called by photon when there is a need, When the Networkview observes changes
    ///It is set how this happens in inspector view. By isMine you know whether as who is writing vs who reading. This is 
    ///important as you want to make sure that your stream is simple in terms of information we want to share.
    ///
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="info"></param>
    /// 
    #region Serialization
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // first press down the network players are sending (Writing) the infomation. Since, we are playing
        // the game locally it is only on serializing the information that we will send our infomation
        // Information like character, points, health, scoring etc. Everthign that is dynamic
        if (stream.isWriting)
        {
            //Code sends here from game to the other end on a different device
            stream.SendNext(gunController.currentIndex);
            broadCastAxis(stream, info);
            stream.SendNext(inputController.IsPunch);
            stream.SendNext(inputController.IsBlock);
            stream.SendNext(inputController.IsJump);
            stream.SendNext(inputController.IsFiring);
            stream.SendNext(inputController.IsDive);
            stream.SendNext(inputController.IsGlide);
            stream.SendNext(inputController.IsParachute);
            stream.SendNext(inputController.IsDance);
            stream.SendNext(inputController.DanceNumber);
            // A leading bool tells the reader whether the seven storm values follow, so only the
            // master with an AreaChange in the scene spends bandwidth on them.
            if (PhotonNetwork.isMasterClient && areaChangeStormEye != null){
                stream.SendNext(true);
                stream.SendNext(areaChangeStormEye.startRadius);
                stream.SendNext(areaChangeStormEye.decreaseLimit);
                stream.SendNext(areaChangeStormEye.decreaseSpeed);
                stream.SendNext(areaChangeStormEye.centrePoint.position.x);
                stream.SendNext(areaChangeStormEye.centrePoint.position.y);
                stream.SendNext(areaChangeStormEye.centrePoint.position.z);
                stream.SendNext(areaChangeStormEye.startDecreasing);
            }
            else
            {
                stream.SendNext(false);
            }
            if (PhotonNetwork.isMasterClient)
            {
                stream.SendNext(true);
                stream.SendNext(GameConstants.gameStartTime);
                stream.SendNext(GameConstants.aliveCount);
            }
            else
            {
                stream.SendNext(false);
            }
        }
        // Receive Process on the other device. Player who return or receive the information.
        // The processed or receive information has to be in the same order and type.
        else
        {
            //Code receives here on another device untill both the code are running srmoothly
            //check for index and if not then write or override
            gunController.SetWeaponBasedOnIndex((int)stream.ReceiveNext());

            setAxis(stream, info);
            inputController.IsPunch = (bool)stream.ReceiveNext();
            inputController.IsBlock = (bool)stream.ReceiveNext();
            inputController.IsJump = (bool)stream.ReceiveNext();
            inputController.IsFiring = (bool)stream.ReceiveNext();
            inputController.IsDive = (bool)stream.ReceiveNext();
            inputController.IsGlide = (bool)stream.ReceiveNext();
            inputController.IsParachute = (bool)stream.ReceiveNext();
            inputController.IsDance = (bool)stream.ReceiveNext();
            inputController.DanceNumber = (int)stream.ReceiveNext();


            // The flags below only say what the writer put in the stream. Values are applied only
            // when the sender is the current master client, so a client that wrote as master but
            // has since lost the role changes nothing here.
            bool sentByMaster = PhotonNetwork.masterClient != null && PhotonNetwork.masterClient.Equals(info.sender);
            isMaster = (bool)stream.ReceiveNext();
            if (isMaster)
            {
                if (areaChangeStormEye != null && sentByMaster)
                {
                    areaChangeStormEye.startRadius = (float)stream.ReceiveNext();
                    areaChangeStormEye.decreaseLimit = (float)stream.ReceiveNext();
                    areaChangeStormEye.decreaseSpeed = (float)stream.ReceiveNext();
                }
                else
                {
                    // When the storm values are not applied they are still read and dropped, so
                    // every later ReceiveNext stays aligned with the writer's order.
                    tempVal = (float)stream.ReceiveNext();
                    tempVal = (float)stream.ReceiveNext();
                    tempVal = (float)stream.ReceiveNext();
                }
                 // The centre coordinates are read on both paths for the same reason: the read
                 // count must not depend on who receives.
                 x = (float)stream.ReceiveNext();
                 y = (float)stream.ReceiveNext();
                 z = (float)stream.ReceiveNext();
                if (areaChangeStormEye != null && sentByMaster)
                {
                    areaChangeStormEye.centrePoint.position = new Vector3(x, y, z);
                    areaChangeStormEye.startDecreasing = (bool)stream.ReceiveNext();
                }
                else
                {
                    tempValbool = (bool)stream.ReceiveNext();
                }
            }
            // The flag is cleared before the second read, so a value from the storm block cannot
            // carry over.
            isMaster = false;
            isMaster = (bool)stream.ReceiveNext();
            if (isMaster)
            {
                // These casts require gameStartTime and aliveCount to be sent as int; a different
                // type on the writing side makes the cast throw.
                int startTime = (int)stream.ReceiveNext();
                int aliveCount = (int)stream.ReceiveNext();

                if (sentByMaster)
                {
                    GameConstants.gameStartTime = startTime;
                    GameConstants.aliveCount = aliveCount;

                    if (mulUI != null)
                    {
                        mulUI.connectedCount.text = GameConstants.aliveCount.ToString();
                    }
                }
            }            
        }
    }

    #endregion

    #region InputSyncLogic
    /// <summary>
    /// Since there are a lot of inputs we broadcast abit differently from the general approach of rotation and position.
    /// Simple broadcast axis has four functions. 1. Readall and broadcast. 2. Read one axis and then broadcast 
    /// 3. set every axis and set axis by one name on the devices. This was heavily inspired by Unity
    /// 
    /// Potential issues: Not playing by the lines and rules of photon programming. Developer needs to directly message and gain references
    /// from Photon GameObject while in PlayerNetwork controller, this is not clear as during the format of photonSerializationStream,
    /// the value needs to be sent from a list and received in a sepearate list. running multiple functions slow down the system and should be prefered
    /// to use just what is required to send only. 
    /// One way to handle this is create an rpc or a separate photonserialization stream.
    /// 
    /// One could use the method from Prototype above where all inputs are directed and set across the board.
    /// Just that we wont know of inputs that dont correspond to remote version, by the remote version. Hence having to create a new function in the remote script
    /// and setting that for it. Have a separate script just to hold these inputs.
    /// 
    /// 
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="info"></param>
    private void broadCastAxis(PhotonStream stream, PhotonMessageInfo info)
    {
        listOfAxis = inputController.getAllAxis();
        int count = 0;
        if (listOfAxis != null)
        {
            count = listOfAxis.Count;
            stream.SendNext(count);
            for (int i = 0; i < count; i++)
            {
                stream.SendNext(listOfAxis[i].name);
                stream.SendNext(listOfAxis[i].value);
            }
        }
        else
        {
            // A count is always written, 0 when there is no list, because the reader always reads
            // a count first.
            stream.SendNext(count);
        }

    }

    private void setAxis(PhotonStream stream, PhotonMessageInfo info)
    {
        

        int count = (int)stream.ReceiveNext();
        // Each received pair goes through SetAxis, so a remote copy adds any axis name it has not
        // seen yet and then keeps it.
        for (int i = 0; i < count; i++)
        {
            name = (string)stream.ReceiveNext();
            value = (float)stream.ReceiveNext();
            inputController.SetAxis(name, value);
        }
    }
    #endregion
}
