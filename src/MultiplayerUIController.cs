/*
 * Runs the online match flow on Photon. It connects to a room, spawns the local player into a
 * lobby and counts down. It then respawns the player into the gameplay map, with bots filling
 * empty slots. Connection progress arrives as strings through PhotonEventHandler.myCallback into
 * MatchMakingCallbacks and UpdateConnectionStatusText. These update the status UI and, on
 * RoomJoined, spawn the lobby player and start countDownTimer. Only the master client closes the
 * room, starts the game by RPC, randomizes weapons and spawns bots. Shared state lives in the
 * static GameConstants and InputManager, and most delays are Invoke calls by method name, so those
 * strings must match the method names.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

using JalriTec;
using ExitGames.Client.Photon;
using UnityStandardAssets.Utility;

public class MultiplayerUIController : MonoBehaviour
{
    public BotController botCon;
    public Text timeUpdater;


    public WeaponInfo[] weapons;


    /// <summary>
    /// Spawn points for the match itself; p_points holds the lobby points used while sandBoxMode is
    /// on.
    /// </summary>
    public PlanPoints p_pointsGamePlay;
    public PlanPoints p_points;


    int p_id = 2;
    public Text connectedCount;
    public Text connectionStatus;
    public GameObject ConnectButton;
    public GameObject DisconnectButton;


    private PhotonView photonView;


    public GameObject player;

    public bl_MiniMap miniMap;
    public GameObject miniMapUI;
    public GameObject defaultPlayer;

    public GameObject PlayerWithCamGO;

    public PlayerFallInEnvironment playerFallInEnvironment;

    public CameraFade camFade;
    public AudioSource playerBlastSource;
    public AudioClip[] PlayerBlastClips;

    public AudioSource alertSound;
    public AudioClip fallSound;
    public AudioSource timer;
    public Text playerName;

    public GameObject liftPos;
    public GameObject lift;


    void Start()
    {
        // sandBoxMode true marks the pre-match lobby. countDownTimer loops while it stays true,
        // and roomJoinedSpawnPlayerInGame clears it.
        GameConstants.sandBoxMode = true;
        photonView = GetComponent<PhotonView>().photonView;        
        // onConnect disconnects first and connects 2 seconds later, so each scene start drops any
        // existing connection before connecting again.
        onConnect();
    }

    public void OffLiveMove()
    {
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        // startWeaponSpawning still does nothing unless this client is the master.
        Invoke("startWeaponSpawning", 5f);      
    }

    public void startGamePlay()
    {
 
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEBATTLESTART, 1);
        // Only the master closes and hides the room so no one else can join. It then tells all
        // clients by RPC and schedules weapon spawning 5 seconds later.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
            PhotonNetwork.room.IsVisible = false;
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject)
            {
                PhotonView p_view = playerObject.GetComponent<PhotonView>();


                sendInfoAboutGameStart(p_view);
                Invoke("startWeaponSpawning", 5f);                
            }
        }
    }

    IEnumerator countDownTimer()
    {
        // Each pass lasts one second. The master decrements the shared start time and starts the
        // game at 0 or when the room is full; other clients only display their own
        // GameConstants.gameStartTime. With gameStartTime 10 and a room that never fills, the
        // alert plays on the fifth tick when the value is 5, and startGamePlay runs on the tenth.
        while (GameConstants.sandBoxMode)
        {
            if (PhotonNetwork.isMasterClient)
            {
                GameConstants.gameStartTime--;

                if (GameConstants.gameStartTime <= 0)
                {
                    startGamePlay();
                    break;
                }
                if (PhotonNetwork.room.PlayerCount >= GameConstants.maxPlayersInRoom)
                {
                    startGamePlay();
                    break;
                }
                if (GameConstants.gameStartTime < 0)
                {
                    GameConstants.gameStartTime = 0;
                }
                if (GameConstants.gameStartTime == 5)
                {
                    timer.Play();
                }
            }
            timeUpdater.text = "Game Starts in: " + GameConstants.gameStartTime.ToString() + " seconds";
            yield return new WaitForSeconds(1.0f);
        }
        timeUpdater.text = string.Empty;
    }

    public IEnumerator aliveCountObserver()
    {
        // Updates the shown alive count every second until it drops to aliveCountThreshold or
        // below. After that, a local player who is still alive gets rank 1, and the match ends
        // through onCancelSpectating, which calls GameComplete.
        while (GameConstants.aliveCount > GameConstants.aliveCountThreshold)
        {
            connectedCount.text = GameConstants.aliveCount.ToString();

            yield return new WaitForSeconds(1.0f);
        }
        // A tagged Player object must exist here, because the result is used without a null check.
        PlayerController pl_control = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        if (pl_control && !pl_control.AmIDead)
        {
            pl_control.playerData.pRank = 1;
        }
        MainMenuManger menumanager = FindObjectOfType<MainMenuManger>();
        if (menumanager)
        {
            menumanager.onCancelSpectating();
        }
    }

    public void startWeaponSpawning()
    {
        if (PhotonNetwork.isMasterClient)
        {
            WeaponSpawnController wpnCon = FindObjectOfType<WeaponSpawnController>();

            if (wpnCon)
            {
                // The master chooses the weapon layout; the chosen pairs are then serialized and
                // sent through the spawnWeapons RPC.
                wpnCon.randomize();
            }
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject)
            {
                PhotonView p_view = playerObject.GetComponent<PhotonView>();
                sendInfoToNetwork(p_view, wpnCon);
            }
        }
    }

    private void sendInfoAboutGameStart(PhotonView p_view)
    {
        // allSetStartGame is an RPC on the player's PhotonView, called with an empty string as its
        // only argument.
        p_view.RPC("allSetStartGame", PhotonTargets.All, string.Empty);

    }

    private void sendInfoToNetwork(PhotonView p_view, WeaponSpawnController weapnCon)
    {
        string _dataString = JsonController.GetJSONFromObject(weapnCon.getWeaponPairs());
        // AllViaServer sends the call through the server to every client, including the master
        // that sent it.
        p_view.RPC("spawnWeapons", PhotonTargets.AllViaServer, _dataString);
    }
    void Update()
    {

    }
    void OnEnable()
    {
        if (PhotonEventHandler.myCallback != null)
            PhotonEventHandler.myCallback += MatchMakingCallbacks;
    }

    void OnDisable()
    {

        if (PhotonEventHandler.myCallback != null)
            PhotonEventHandler.myCallback -= MatchMakingCallbacks;
    }


    void removePlayer()
    {
        // Destroys the network objects of all tagged Player objects that have a PhotonView. It is
        // called before each spawn and on disconnect.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (players.Length > 0)
        {
            foreach (GameObject player in players)
            {
                PhotonView _view = player.GetComponent<PhotonView>();
                if (_view)
                {
                    PhotonNetwork.Destroy(_view);
                }
            }
        }
    }




    #region UIButtonCall
    public void onConnect()
    {
               
        PhotonNetwork.Disconnect();
        CancelInvoke("ConnectWithDelay");
        Invoke("ConnectWithDelay", 2f);         
    }

    void ConnectWithDelay()
    {
        // The global game type and match type are set before Connect runs.
        CentralVariables.GAME_TYPE = CentralVariables.gType.multi;
        CentralVariables.MULTIPLAYER_TYPE = CentralVariables.MP_TYPE.QuickMatch;

        // Removing the handler before adding it keeps one subscription however often onConnect
        // or OnEnable ran.
        PhotonEventHandler.myCallback -= MatchMakingCallbacks;
        PhotonEventHandler.myCallback += MatchMakingCallbacks;
        PhotonConnectionManager.instance.Connect();
        DisconnectButton.SetActive(true);
        ConnectButton.SetActive(false);
        // Shared match state in GameConstants is reset on every connect.
        GameConstants.resetConstants();
    }
    public void onDisconnect()
    {
        // The minimap goes back to following defaultPlayer, since removePlayer destroys the
        // spawned player at the end.
        miniMap.m_Target = defaultPlayer;
        miniMapUI.SetActive(false);
        PhotonConnectionManager.instance.DisableConnection();
        DisconnectButton.SetActive(false);
        ConnectButton.SetActive(true);
        // The lobby countdown ends with the room; the next room joined starts it again.
        StopCoroutine("countDownTimer");
        removePlayer();
    }


    #endregion

    #region RoomJoinedCallBackFunctions
    /// <summary>
    /// Receives every status string from PhotonEventHandler. UpdateConnectionStatusText does the
    /// main handling, and the two checks here adjust the display afterwards.
    /// </summary>
    void MatchMakingCallbacks(string val)
    {

        UpdateConnectionStatusText(val);

        if (val.Equals(CentralVariables.CallBacks.OpponentFound))
        {
            connectedCount.text = PhotonNetwork.room.playerCount.ToString();
        }


        // This runs after UpdateConnectionStatusText has written the raw value, so any status
        // containing Joined ends up showing just Joined.
        if (val.Contains("Joined"))
        {
            connectionStatus.text = "Joined";
        }

    }

    #endregion

    #region Functionallity
    public void InstantiatePhotonObject(PlayerInfo info, bool isHelicopterPlayer = false)
    {

        // PlayerInfo makes a JSON round trip, and SpawnOnNetwork only works with the deserialized
        // copy.
        string _dataString = JsonController.GetJSONFromObject(info);

        SpawnOnNetwork(_dataString, isHelicopterPlayer);
    }

    public void spawnLift()
    {
        // PhotonNetwork.Instantiate takes a prefab name, so the lift prefab must be loadable by
        // its name. It is placed at liftPos in group 0, and setButtons then runs on the new
        // instance.
        GameObject liftObj = PhotonNetwork.Instantiate(lift.name, liftPos.transform.position, liftPos.transform.rotation, 0);
        LiftButtonsControllers liftButtons = liftObj.GetComponent<LiftButtonsControllers>();
        liftButtons.setButtons();

    }

    public void PlayBlastSound()
    {
        // The int Range excludes 5, so indexes 0 to 4 are picked and PlayerBlastClips needs at
        // least five clips.
        int randomBlastSound = UnityEngine.Random.Range(0, 5);
        playerBlastSource.PlayOneShot(PlayerBlastClips[randomBlastSound]);
    }

    public void PlayFallSound()
    {
        alertSound.PlayOneShot(fallSound);
        Invoke("PlayBlastSound", 1.0f);
    }

    void SpawnOnNetwork(string data, bool isHelicopterPlayer = false)
    {
        // Any earlier player is removed first, so spawning for the match replaces the lobby
        // player.
        removePlayer();
        PlayerInfo player = JsonController.GetValueFromJSON<PlayerInfo>(data);




        // The prefab comes from the selected character's entry and is created at the position
        // stored in PlayerInfo, in group 0.
        GameObject spawnedPlayer = PhotonNetwork.Instantiate(SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].Player.name, new Vector3(player.x_position, player.y_position, player.z_position), Quaternion.identity, 0);

        GameConstants.playerObj = spawnedPlayer;

        // A helicopter player is handed to PlayerFallInEnvironment with movement stopped. The
        // master also picks a vault from 0 to 3 and sends it as a buffered RPC, which the server
        // keeps for players who join later.
        if (isHelicopterPlayer)
        {


            PhotonView p_view = spawnedPlayer.GetComponent<PhotonView>();

            playerFallInEnvironment.playerObj = spawnedPlayer;

            playerFallInEnvironment.playerControl = spawnedPlayer.GetComponent<PlayerMovementController>();
            playerFallInEnvironment.movePlayerInAir = spawnedPlayer.GetComponent<MovePlayerInAir>();
            playerFallInEnvironment.playerRigidBody = spawnedPlayer.GetComponent<Rigidbody>();

            playerFallInEnvironment.playerAnimator = spawnedPlayer.GetComponent<Animator>();
            playerFallInEnvironment.StopPlayerMovement();






            if (PhotonNetwork.isMasterClient)
            {

                // A string is serialized here, so the RPC receives it wrapped in quotes, for
                // example "2" including the quote marks.
                string vaultIdJson = JsonController.GetJSONFromObject(UnityEngine.Random.Range(0, 4).ToString());

                PhotonView pp_view = spawnedPlayer.GetComponent<PhotonView>();
                pp_view.RPC("EnvironmentVaultEnable", PhotonTargets.AllBuffered, vaultIdJson);
            }
        }
        else
        {
            // Lobby players instead get the fall alert and, one second later, a random blast
            // sound.
            Invoke("PlayFallSound", 0.5f);
        }

        if (!GameConstants.isOffLineMode)
        {
            // Online, touch input is pointed at the new player, so the scene must contain a
            // TouchController.
            FindObjectOfType<TouchController>().player = spawnedPlayer;
        }

        spawnedPlayer.GetComponent<PlayerController>().SetPlayer(player);
        spawnedPlayer.GetComponent<PlayerController>().SetPlayerTexture();
        PlayerBehaviorController behaviorController = spawnedPlayer.GetComponent<PlayerBehaviorController>();
        if (behaviorController)
        {
            behaviorController.setPlayerBehavior();
            behaviorController.setDefaultBehavior();
        }
        // The minimap now follows the new player and is shown, undoing onDisconnect's reset.
        miniMap.m_Target = spawnedPlayer;
        miniMapUI.SetActive(true);

        // The follow camera under PlayerWithCamGO is retargeted; without a SmoothFollow2 the
        // camera stays as it is.
        SmoothFollow2 smoothFollow = PlayerWithCamGO.GetComponentInChildren<SmoothFollow2>();

        if (smoothFollow)
        {
            smoothFollow.target = spawnedPlayer.transform;
        }
        PhotonListContainer pListContainer = FindObjectOfType<PhotonListContainer>();
        if (pListContainer)
        {

            pListContainer.refreshList();
        }

        // Clears every static input flag and axis, so a button or stick held before the respawn
        // does not carry over to the new player.
        resetInputs();
    }
    void resetInputs()
    {
        InputManager.IsParachute = false;
        InputManager.IsGlide = false;
        InputManager.IsDive = false;
        InputManager.IsPunch = false;
        InputManager.IsBlock = false;
        InputManager.IsJump = false;
        InputManager.IsDance = false;
        InputManager.IsFiring = false;
        InputManager.SetAxis("Horizontal", 0);
        InputManager.SetAxis("Vertical", 0);
        InputManager.SetAxis("FiringX", 0);
        InputManager.SetAxis("FiringY", 0);

    }


    void roomJoinedSpawnPlayer()
    {
        connectedCount.text = PhotonNetwork.room.PlayerCount.ToString();
        // With no lobby spawn points, nothing happens: no player spawns, no countdown starts and
        // isRoomJoined stays false.
        if (p_points.points.Length > 0)
        {

            // The int maximum is excluded, so any spawn point may be picked.
            int randomPos = UnityEngine.Random.Range(0, p_points.points.Length);


            string _pName = string.Empty;

            _pName = SingeltonBase<LeaderBoardManager>.Instance.getUserName();
            if (_pName == string.Empty)
            {
                // Without a leaderboard name, the player is named with a random number from 0 to
                // 59.
                _pName = UnityEngine.Random.Range(0, 60).ToString();
            }
            playerName.text = _pName;


           

           // PlayerInfo stores the name, the spawn coordinates and index, the selected character
           // and that character's special ability type.
           PlayerInfo _playerInfo = new PlayerInfo(_pName, p_points.points[randomPos].position.x, p_points.points[randomPos].position.y, p_points.points[randomPos].position.z, randomPos, PreferenceManager.SelectedCharacter, SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].specialAbilityType);
           _playerInfo.isSandBoxPl = true;


           InstantiatePhotonObject(_playerInfo);
            // Started by name so that onDisconnect can stop it with the same string.
            StartCoroutine("countDownTimer");

            MainMenuManger MenuMan = FindObjectOfType<MainMenuManger>();

            if (MenuMan)
            {
                MenuMan.onGameConnected();
            }

            if (PhotonNetwork.isMasterClient)
            {
                // Only the master resets aliveCount to 1 here; other clients keep their own value.
                GameConstants.aliveCount = 1;
            }

            // isRoomJoined decides how a later NetworkIssue is handled: leave the match rather
            // than restart offline.
            GameConstants.isRoomJoined = true;

        }

    }

    IEnumerator checkForInternet()
    {
        PhotonConnectionManager photon_con = FindObjectOfType<PhotonConnectionManager>();
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
          

        }
    }
    public void roomJoinedSpawnPlayerInGame()
    {
        // Removes the lobby players and clears sandBoxMode, which ends countDownTimer on its next
        // tick. The screen fades out, the match player spawns 2 seconds later and bots 5 seconds
        // later. The fade back in starts at 4 seconds.
        removePlayer();
        GameConstants.sandBoxMode = false;
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "MatchStarted", 0);

        CamFadeOut();
        Invoke("startSpawningPl", 2f);
        Invoke("spawnBots", 5f);


    }

    void startSpawningPl()
    {

        connectedCount.text = PhotonNetwork.room.PlayerCount.ToString();
        if (p_pointsGamePlay.points.Length > 0)
        {


            // Every client spawns at gameplay point 0.
            int spawnIndex = 0;


            string _pName = string.Empty;

            _pName = SingeltonBase<LeaderBoardManager>.Instance.getUserName();
            if (_pName == string.Empty)
            {
                _pName = UnityEngine.Random.Range(0, 60).ToString();
            }
            playerName.text = _pName;

            PlayerInfo _playerInfo = new PlayerInfo(_pName, p_pointsGamePlay.points[spawnIndex].position.x, p_pointsGamePlay.points[spawnIndex].position.y, p_pointsGamePlay.points[spawnIndex].position.z, spawnIndex, PreferenceManager.SelectedCharacter, SingeltonBase<CharacterInfoManager>.Instance.characters[PreferenceManager.SelectedCharacter].specialAbilityType);
            _playerInfo.isSandBoxPl = false;

            InstantiatePhotonObject(_playerInfo, true);

            // The new player's gun inventory goes to InventoryButtonData, but only if that object
            // already has one assigned. A tagged Player must exist for this lookup.
            InventoryGunController igc = GameObject.FindGameObjectWithTag("Player").GetComponent<InventoryGunController>();
            if (igc != null)
            {

                if (FindObjectOfType<InventoryButtonData>().gunInventory != null)
                {
                    FindObjectOfType<InventoryButtonData>().gunInventory = igc;
                
                }
            }

            GameConstants.shouldStartStormEye = true;
            if (PhotonNetwork.isMasterClient)
            {
                GameConstants.aliveCount = 1;
            }

        }
    }

    void spawnBots()
    {

        if (PhotonNetwork.isMasterClient)
        {
            // Bots fill the room up to maxPlayersInRoom. For example, a maximum of 20 with
            // aliveCount 1 spawns 19 bots. startSpawningPl set aliveCount to 1 on the master three
            // seconds earlier.
            int botsToSpawn = GameConstants.maxPlayersInRoom - GameConstants.aliveCount;
            botCon.spawnBots(botsToSpawn);
        }
    }

    void disconnectGame()
    {
        MainMenuManger mainInst = FindObjectOfType<MainMenuManger>();

        if (mainInst)
        {
            // The match is ended through MainMenuManger, and the connection status panel is
            // hidden.
            mainInst.onCancelSpectating();
            connectionStatus.transform.parent.gameObject.SetActive(false);

        }
    }

    void restartGame()
    {
        // Used when the connection fails before joining a room: the game switches to offline mode,
        // adds 100 gems and loads the OffLineMode scene.
        GameConstants.isOffLineMode = true;

        PreferenceManager.setGems(PreferenceManager.getGems() + 100);

        SceneManager.LoadScene("OffLineMode");
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Photon:Disconnected:OffLineMode");          


    }

    #endregion

    #region PopRoomJoinedCallStatus
    void UpdateConnectionStatusText(string val)
    {
        // The latest status is stored globally before any branch runs.
        CentralVariables.CallBacks.CurrentState = val;


        if (val.Equals(CentralVariables.CallBacks.Connecting))
        {
            if (!GameConstants.isTutorialMode)
            {
            }
            connectionStatus.text = "Connecting...";
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "Connecting", 0);
        }
        else if (val.Equals(CentralVariables.CallBacks.WaitingForRoom))
        {
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "JoiningRoom", 0);
        }
        else if (val.Equals(CentralVariables.CallBacks.RoomJoined))
        {
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "RoomJoined", 0);           
            roomJoinedSpawnPlayer();
            GameConstants.isOffLineMode = false;
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.room.MaxPlayers = GameConstants.maxPlayersInRoom;
            }
            // Once a room is joined, the connection status panel is hidden.
            connectionStatus.gameObject.transform.parent.gameObject.SetActive(false);

        }
        else if (val.Equals(CentralVariables.CallBacks.OpponentFound))
        {
            connectedCount.text = PhotonNetwork.room.PlayerCount.ToString();
        }
        else if (val.Equals(CentralVariables.CallBacks.Disconnected))
        {
           
            connectionStatus.text = " ";
        }
        else if (val.Equals(CentralVariables.CallBacks.NetworkIssue))
        {
            connectionStatus.text = " ";
            // A network issue inside a room ends the match after 2 seconds; before joining one,
            // the game falls back to offline after 4 seconds. Cancelling first means repeated
            // issue callbacks leave only one scheduled call.
            if (GameConstants.isRoomJoined)
            {
                CancelInvoke("disconnectGame");
                Invoke("disconnectGame", 2f);

            }
            else
            {
                CancelInvoke("restartGame");
                Invoke("restartGame", 4f);
            }
        }
        else if (val.Equals(CentralVariables.CallBacks.OpponentDisconneted))
        {
            // NPC data is reset one second after an opponent leaves, while the count and player
            // list update at once.
            Invoke("resetPlayerCount", 1f);
            connectedCount.text = PhotonNetwork.room.PlayerCount.ToString();
            PhotonListContainer pListContainer = FindObjectOfType<PhotonListContainer>();
            if (pListContainer)
            {

                pListContainer.refreshList();
            }

        }
        else if (val.Equals(CentralVariables.CallBacks.BotFound))
        {
            connectionStatus.text = "BotFound";
        }
        else
        {
        }
        // This always runs last, so the label shows the raw status string and replaces texts set
        // above, such as "Connecting...".
        connectionStatus.text = val;

    }
    #endregion

    void resetPlayerCount() { 
        // Resets NPC script data through NPCManager if the scene has one.
        NPCManager npcManager = FindObjectOfType<NPCManager>();
        if (npcManager!=null)
        {
             npcManager.resetNPCScriptData();
        }
    }

    #region WeaponSpawn
    public void spawnAllWeapons(Vector3[] pos)
    {
        List<string> wpnNames = new List<string>();
        List<Vector3> wpnPos = new List<Vector3>();
        int offSetToSpawn = 0;
        if (pos.Length <= 0)
        {
            return;

        }
        MainMenuManger menu = FindObjectOfType<MainMenuManger>();

        if (menu)
        {
            for (int i = 0; i < menu.inventoryController.inventoryButtons.Length; i++)
            {
                // Each inventory slot that is not available holds a weapon to drop. Slot i uses
                // pos[i % pos.Length], so with 3 positions slot 4 reuses pos[1].
                if (!menu.inventoryController.inventoryButtons[i].isAvailable())
                {
                    wpnNames.Add(menu.inventoryController.inventoryButtons[i].getName().ToString());
                    wpnPos.Add(pos[i % pos.Length]);
                }
            }
            ReadListItem(wpnNames);
            ReadListItemPos(wpnPos);

            PlayerController playerControl = FindObjectOfType<PlayerController>();
            // The lists reach the player as the two strings built by ReadListItem and
            // ReadListItemPos. A PlayerController must exist in the scene.
            playerControl.spawnWeaponsOnDeath(WpnStr, WpnPosStr);
        }
    }

    public void ReadListItem(List<string> WpnName)
    {
        WpnStr = string.Empty;
        foreach (string wpn in WpnName)
        {

            // Each entry ends with a comma.
            WpnStr += wpn + ",";
        }
    }

    public void ReadListItemPos(List<Vector3> Pos)
    {
        WpnPosStr = string.Empty;
        foreach (Vector3 pos in Pos)
        {

            // Vector3.ToString already puts commas between the components inside parentheses, so
            // commas here separate entries and components alike.
            WpnPosStr += pos + ",";
        }
    }
    public void spawnWeapon(WeaponInfo.weaponName name, Vector3 position)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            // Only the first weapon with a matching name is created, locally with Instantiate
            // rather than over the network; an unknown name spawns nothing.
            if (weapons[i].name == name)
            {
                Instantiate(weapons[i].gameObject, position, Quaternion.identity);
                return;
            }
        }

    }

    /// <summary>
    /// Scratch strings filled by ReadListItem and ReadListItemPos and read right after in
    /// spawnAllWeapons.
    /// </summary>
    string WpnStr = string.Empty;
    string WpnPosStr = string.Empty;
    #endregion




    public void CamFadeOut()
    {
        alertSound.Play();
        camFade.StartFade(Color.black, 2);
        // Fades to black now and schedules CamFadeInn 4 seconds later to fade back to clear.
        Invoke("CamFadeInn", 4f);
    }
    public void CamFadeInn()
    {
        camFade.StartFade(Color.clear, 2);
    }
}
