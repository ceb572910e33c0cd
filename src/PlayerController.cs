/*
 * Sets up and runs one networked player over Photon, from spawn to death. Shortly after spawn, the
 * owning client sends its PlayerInfo as JSON in a buffered setValues RPC, and every copy applies
 * the name, material, ability and behaviour from it. When the player dies, PlayerDeath scores the
 * kill through RPCs on the attacker's view and then, after a short delay, sends a game-end RPC.
 * Only the owner acts on that RPC: it spreads weapons, has every client run confirmDeath, and
 * sends victims the view ID of the player they should spectate. The class shares static game state
 * with the rest of the game through GameConstants.weaponSpawned and GameConstants.aliveCount.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

public class PlayerController : MonoBehaviour
{
    #region Variable Declaration

    public AudioSource gunPickUp, healthAndFireExtinguisherPickUp, flamePickUp, crossPickUp, rocketPickUp, gernadePickUp, pistolPickUp, death;

    /// <summary>
    /// Their positions are copied into weaponSpawningPos once in Start, and that copy is used when
    /// the player dies.
    /// </summary>
    public Transform[] spawnList;
    /// <summary>
    /// Indexed by playerData.textureId, so every texture id sent over the network must be a valid
    /// index here.
    /// </summary>
    public Material[] p_materials;
    /// <summary>
    /// SetPlayerTexture writes to entries 0 and 1, so this array needs at least two renderers.
    /// </summary>
    public SkinnedMeshRenderer[] mainMeshRederer;
    public Texture[] p_text;
    public Material MainPlayerMaterial;

    /// <summary>
    /// Stays null when spawnList is empty; both death handlers check for null before spawning
    /// weapons.
    /// </summary>
    Vector3[] weaponSpawningPos;

    //Character Controler Variables
    public PlayerBehaviorController pl_behav;
    #region Inner Variables
    //this is just used for storing the data on network
    public PhotonView p_view;
    /// <summary>
    /// The state that is sent between clients as JSON, both in setValues and in the kill-list RPCs.
    /// </summary>
    public PlayerInfo playerData;
    public TextMesh infoUI;
    public bool thisWasLastOpponent;
    /// <summary>
    /// Makes sure GameEnd and GameEndWhenBotKillPlayer run their body only once for the owner, even
    /// if several deaths are reported.
    /// </summary>
    bool isDead;
    /// <summary>
    /// Filled in by the death paths and sent as the killer part of the game-end RPC; it stays empty
    /// if nobody sets it.
    /// </summary>
    string name, killerName = string.Empty;
    public bl_MiniMapItem miniMapItem;
    #endregion


    //killer variable for updating each player
    PhotonListContainer playersList;
    /// <summary>
    /// Set once and never cleared, so each instance starts the master's observer coroutines at most
    /// once.
    /// </summary>
    bool isObserverStarted;
    JalriTec.Stats stat;
    public int envVault;
    #region Read Only Variables
    WeaponInfo.weaponName[] weapons = new WeaponInfo.weaponName[0];
    /// <summary>
    /// Scratch lists for weaponsOnDeath, matched by index: weaponsList[i] spawns at PosList[i].
    /// </summary>
    List<WeaponInfo.weaponName> weaponsList = new List<WeaponInfo.weaponName>();

    Vector3[] pos = new Vector3[0];
    List<Vector3> PosList = new List<Vector3>();
    #endregion

    #endregion

    // Use this for initialization

    void Start()
    {
        // Only the owner sends its data. The 2 s delay comes before the buffered setValues RPC,
        // which late joiners also receive.
        if(p_view.isMine)
            Invoke("CallPhoton", 2f);

        toArray();
        playersList = FindObjectOfType<PhotonListContainer>();
        if (GameConstants.isTutorialMode)
        {
            infoUI.text = " ";
        }
    }

    void Update()
    {
        // Runs on the master once setWeaponSpawned has fired. If this client becomes master later,
        // the check passes then, because the flag is only set here.
        if (GameConstants.weaponSpawned && !isObserverStarted && PhotonNetwork.isMasterClient)
        {
             isObserverStarted = true;
            MultiplayerUIController mulController = FindObjectOfType<MultiplayerUIController>();
            // The flag is already set at this point, so if no MultiplayerUIController is found the
            // observers are never started by this instance.
            if (mulController)
            {
                StartCoroutine(mulController.aliveCountObserver());
                StartCoroutine(mulController.botCon.masterChangeSpawnBots());
            }
        }
    }

    void toArray()
    {
        if (spawnList.Length > 0)
        {
            weaponSpawningPos = new Vector3[spawnList.Length];
            for (int i = 0; i < spawnList.Length; i++)
            {
                weaponSpawningPos[i] = spawnList[i].position;
            }
        }
    }



    #region Initial Setting

    public void setPlayerData()
    {
        // Random.Range with integers excludes the upper bound, so the name is "0" to "29", for
        // example "17".
        name = UnityEngine.Random.Range(0,30).ToString();
        infoUI.text = name;
        playerData.playerName = name;
        playerData.x_position = this.gameObject.transform.position.x;
        playerData.y_position = this.gameObject.transform.position.y;
        playerData.z_position = this.gameObject.transform.position.z;


    }
    /// <summary>
    /// Copies only these fields. pScore, pRank, photonID and the kill lists already held locally
    /// are kept.
    /// </summary>
    public void SetPlayer(PlayerInfo plInfo)
    {
        this.playerData.playerName = plInfo.playerName;
        this.playerData.x_position = plInfo.x_position;
        this.playerData.y_position = plInfo.y_position;
        this.playerData.z_position = plInfo.z_position;
        this.playerData.isSandBoxPl = plInfo.isSandBoxPl;
        this.playerData.textureId = plInfo.textureId;
        this.playerData.SpecialAbility = plInfo.SpecialAbility;
        infoUI.text = playerData.playerName;
    }


    public void SetPlayerTexture()
    {
        this.mainMeshRederer[0].material = p_materials[playerData.textureId];
        this.mainMeshRederer[1].material = p_materials[playerData.textureId];
    }
    /*******************
         * HealthBonus
         * Damage bonus
         * FleshPunch
         * rage
         * none
         * return character ability
         * ******************/
    public void SetupAbility()
    {
        // A bonus doubles the value it reads each time this runs. For example, health 100 becomes
        // 200.
        switch (playerData.SpecialAbility)
        {
            case CharacterInfo.SpecialAbility.NONE:
                break;
            case CharacterInfo.SpecialAbility.HEALTHBONUS:
                int baseHealth = this.gameObject.GetComponent<JalriTec.Stats>().health;
                this.gameObject.GetComponent<JalriTec.Stats>().health += baseHealth;
                break;
            case CharacterInfo.SpecialAbility.DAMAGEBONUS:
                int baseDamage = this.gameObject.GetComponent<JalriTec.Stats>().damage;
                this.gameObject.GetComponent<JalriTec.Stats>().damage += baseDamage;
                break;
            // Switches the punch from the normal-range collider to the jump-to-target collider.
            case CharacterInfo.SpecialAbility.FLASHPUNCH:
                this.gameObject.GetComponent<PlayerAnimatorController>().normalRangeCollider.SetActive(false);
                this.gameObject.GetComponent<PlayerAnimatorController>().jumpToTargetCollider.SetActive(true);
                this.gameObject.GetComponent<PlayerAnimatorController>().jumpToTarget = true;
                break;
            case CharacterInfo.SpecialAbility.RAGE:
                break;
        }
    }
    #endregion

    #region Death and Game Winning Functions
    //called when the player dies
    public void PlayerDeath(GameObject attacker)
    {
        // Scoring RPCs are sent only if the attacker has a PhotonView. The game-end call below is
        // made either way.
        PhotonView v_attacker = attacker.GetComponent<PhotonView>();
        PlayerController cPl_attacker = attacker.GetComponent<PlayerController>();
        string playerHitID = p_view.viewID.ToString();
        AiController ai = attacker.GetComponent<AiController>();
        if (v_attacker)
        {
            // An enemy AI gets a random killer name from "3" to "99" and its own end RPC. It
            // returns early, so no score RPCs are sent.
            if (ai != null && ai.isEnemy)
            {
                killerName = UnityEngine.Random.Range(3, 100).ToString();
                Invoke("GameEndCallWhenBotKillPlayer", 0.5f);
                return;
            }
            else
            {
                // Sent to all clients, but only the attacker's owner applies it, inside
                // IncrementScore.
                v_attacker.RPC("IncrementScore", PhotonTargets.All, playerHitID);

                // The same variable is reused to carry this victim's kill list, which the attacker
                // then adds to its own.
                playerHitID = JsonController.GetJSONFromObject(playerData.killPlayersIDs);
                v_attacker.RPC("receiveKillsList", PhotonTargets.All, playerHitID);
            }
        }
        if (cPl_attacker)
        {
            killerName = cPl_attacker.playerData.playerName;
        }

        // The 0.5 s delay lets the score RPCs go out before the game-end RPC.
        Invoke("GameEndCall", 0.5f);
    }

    public void PlayerDeathStormEye()
    {
        killerName = "Storm Eye";
        Invoke("GameEndCall", 2f);
    }
    /// <summary>
    /// AllViaServer relays the RPC through the server to every client, the sender included. The
    /// handler itself only acts where p_view.isMine.
    /// </summary>
    void GameEndCallWhenBotKillPlayer()
    {
        miniMapItem.HideItem();
        miniMapItem.DestroyItem(true);
        p_view.RPC("GameEndWhenBotKillPlayer", PhotonTargets.AllViaServer, killerName);
    }
    void GameEndCall()
    {
        miniMapItem.HideItem();
        miniMapItem.DestroyItem(true);
        p_view.RPC("GameEnd", PhotonTargets.AllViaServer, killerName);
    }
    #endregion

    #region InitialStartups

    /// <summary>
    /// game starts after instantaite player
    /// then a connection is established between each player using P_ID
    /// if player is not null then player owners 
    /// call the functions to setPlayerData
    /// setPlayerTexture
    /// setup the ability for player
    /// 
    /// </summary>
    void CallPhoton()
    {
        string data = JsonController.GetJSONFromObject(playerData);
        p_view.RPC("setValues", PhotonTargets.AllBuffered, data);
    }

    /// <summary>
    /// Set on every client's copy by confirmDeath. OnDestroy reads it so a dead player is not
    /// counted out a second time.
    /// </summary>
    public bool AmIDead;
    void sendMessageAboutSpectating()
    {
        // Finds each recorded view ID among the known views, so the cost grows with the number of
        // kills times the number of players.
        for (int j = 0; j < playerData.killPlayersIDs.Count; j++)
        {
            for (int i = 0; i < playersList.p_views.Count; i++)
            {
                if (playerData.killPlayersIDs[j] == playersList.p_views[i].viewID.ToString())
                {
                    string data = p_view.viewID.ToString();
                    // Tells the owner of that view to spectate this player's view.
                    playersList.p_views[i].RPC("iAmYouKiller", PhotonTargets.All, data);
                }
            }
        }
    }

    /// <summary>
    /// The names are comma-separated and the positions are Vector3 strings in the same order. Other
    /// clients parse them in weaponsOnDeath.
    /// </summary>
    public void spawnWeaponsOnDeath(string name, string pos)
    {
        p_view.RPC("weaponsOnDeath", PhotonTargets.Others, name, pos);
    }

    [PunRPC]
    void weaponsOnDeath(string name, string pos)
    {
        // Both lists are cleared first so entries from an earlier call don't shift the pairing.
        MultiplayerUIController mulContr = FindObjectOfType<MultiplayerUIController>();
        weaponsList.Clear();
        PosList.Clear();
        ConvertToList(name);
        ConvertToListPos(pos);
        for (int i = 0; i < weaponsList.Count; i++)
        {
            mulContr.spawnWeapon(weaponsList[i], PosList[i]);
        }
    }

    public void ConvertToList(string name)
    {
        string[] nameArray = name.Split(',');

        foreach (string wName in nameArray)
        {
            WeaponInfo.weaponName wInfo = WeaponInfo.StringToWeaponName(wName);
            weaponsList.Add(wInfo);
        }
    }
    public void ConvertToListPos(string positions)
    {
        // Each Vector3 text ends at ')'. The piece after the last one pairs with the empty name that
        // ConvertToList makes after the last comma, so PosList keeps step with weaponsList.
        foreach (string wPos in positions.Split(')'))
        {
            // Example: ",(4.5, 5, 6" becomes "4.5, 5, 6" and then [4.5, 5, 6]. The invariant
            // culture makes '.' the decimal point on every device.
            string[] xyz = wPos.TrimStart(',', '(').Split(',');
            PosList.Add(xyz.Length < 3 ? Vector3.zero : new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture),
                float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture)));
        }
    }

    [PunRPC]
    void setValues(string data)
    {
        // Runs on all copies because of AllBuffered. The owner and the remote copies differ only
        // in the behaviour setup below.
        PlayerInfo info = JsonController.GetValueFromJSON<PlayerInfo>(data);
        SetPlayer(info);
        SetPlayerTexture();
        SetupAbility();
        if (pl_behav)
        {
            pl_behav.setDefaultBehavior();
            if (!p_view.isMine)
            {
                // Remote copies are set up as other characters. The owner hides its own label and
                // shows the crosshair instead.
                pl_behav.setNPCInfo();
            }
            else
            {
                infoUI.text = " ";
                pl_behav.EnableCrossHair();
            }
        }
    }

    [PunRPC]
    void IncrementScore(string data)
    {
        // Acts only on the owner. The contains check makes the same victim ID count once, however
        // often it is reported.
        if (p_view.isMine && !playerData.killPlayersIDs.Contains(data))
        {
            playerData.pScore++;
            SingeltonBase<MenuManager>.Instance.PlayKillAnimation();
            playerData.killPlayersIDs.Add(data);

            MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
            if (mainMenu)
            {
                mainMenu.killCount.text = playerData.pScore.ToString();
            }
        }
    }
    [PunRPC]
    void DecreaseHealthDueToStorm(string data)
    {

    }

    [PunRPC]
    void IncrementScoreBot(string data)
    {
        // Same as IncrementScore, but it keeps a separate list of bot kills and plays no kill
        // animation.
        if (p_view.isMine && !playerData.killPlayersIDsZombies.Contains(data))
        {
            playerData.pScore++;
            playerData.killPlayersIDsZombies.Add(data);
            MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
            if (mainMenu)
            {
                mainMenu.killCount.text = playerData.pScore.ToString();
            }
        }
    }


    [PunRPC]
    void receiveKillsList(string data)
    {
        // Adds the victim's kills to this killer's list without duplicates, then tells every
        // player in the list to spectate this one.
        if (p_view.isMine)
        {
            List<string> killList = JsonController.GetValueFromJSON<List<string>>(data);
            for (int i = 0; i < killList.Count; i++)
            {
                if (!playerData.killPlayersIDs.Contains(killList[i]))
                {
                    playerData.killPlayersIDs.Add(killList[i]);
                }
            }
            sendMessageAboutSpectating();
        }
    }
    #endregion
#region END GAME_CHECK

    public IEnumerator NoPlayerLeft()
    {
        yield return new WaitForSeconds(2f);
        // Takes the alive count after the 2 s wait as this player's rank.
        playerData.pRank = GameConstants.aliveCount;
        MultiplayerUIController mulPl_UI = FindObjectOfType<MultiplayerUIController>();
        thisWasLastOpponent = false;
    }
    #endregion

    #region Spectating Part

    [PunRPC]
    void iAmYouKiller(string data)
    {
        //data is the viewID of a photon that is responsible for the killing
        if (p_view.isMine)
        {
            // Stored in a field because spectating reads it from there and clears it afterwards.
            specData = data;
            spectating();
        }
    }
    string specData = string.Empty;
    void spectating()
    {
        Debug.LogError(specData);
        if (specData != string.Empty)
        {
            // Uses the view ID string to pick whom to spectate, and gets back the name shown in
            // the message.
            string playerName = playersList.startSpectating(specData);
            MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
            if (mainMenu != null)
            {
                mainMenu.spectatingMsgFn(playerName);
            }
        }
        // Cleared even when it was empty, so an old target is never reused.
        specData = string.Empty;
    }

    #endregion
    #region Game End RPCFunctions
    /// <summary>
    /// Stops the master from lowering aliveCount twice for the same player if confirmDeath arrives
    /// more than once.
    /// </summary>
    bool receiveDeathRPC;
    [PunRPC]
    void GameEndWhenBotKillPlayer(string data)
    {
        if (p_view.isMine && !isDead)
        {
            isDead = true;
            // The rank is taken before confirmDeath lowers the count. For example, with 5 alive
            // including this player, the rank is 5.
            playerData.pRank = GameConstants.aliveCount;
            MultiplayerUIController mulUI = FindObjectOfType<MultiplayerUIController>();
            if (mulUI && weaponSpawningPos != null && weaponSpawningPos.Length >= 0)
            {
                mulUI.spawnAllWeapons(weaponSpawningPos);
            }
            MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
            // Packs [killer, victim] so confirmDeath can read the killer from info[0] and the
            // victim from info[1].
            data = JsonController.GetJSONFromObject(new List<string> { data, playerData.playerName });

            p_view.RPC("confirmDeath", PhotonTargets.Others, data);

            if (mainMenu)
            {
                mainMenu.onCancelSpectating();
            }
            // Others get the RPC and the owner calls it directly, so each client runs confirmDeath
            // exactly once.
            confirmDeath(data);
        }
    }
    [PunRPC]
    void GameEnd(string data)
    {
        if (p_view.isMine && !isDead)
        {
            isDead = true;
            playerData.pRank = GameConstants.aliveCount;

            MultiplayerUIController mulUI = FindObjectOfType<MultiplayerUIController>();
            if (mulUI && weaponSpawningPos != null && weaponSpawningPos.Length >= 0)
            {
                mulUI.spawnAllWeapons(weaponSpawningPos);
            }

            MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
            data = JsonController.GetJSONFromObject(new List<string> { data, playerData.playerName });

            p_view.RPC("confirmDeath", PhotonTargets.Others, data);

            if (mainMenu)
            {
                // Unlike the bot-kill path, this prepares spectating mode instead of cancelling
                // it.
                mainMenu.hideComponentsForSpectatingMode();
            }
            confirmDeath(data);
        }
    }
    [PunRPC]
    void confirmDeath(string data)
    {
        List<string> info = JsonController.GetValueFromJSON<List<string>>(data);
        GetComponent<PlayerAnimatorController>().confirmDeath();
        MainMenuManger mainMenu = FindObjectOfType<MainMenuManger>();
        if (mainMenu != null)
        {
            mainMenu.killMessageFn(info[0],info[1]);
        }


        // Only the master changes the count. The other clients receive it through the
        // PlayerNetworkController stream.
        if (PhotonNetwork.isMasterClient && !receiveDeathRPC)
        {
            receiveDeathRPC = true;
            GameConstants.aliveCount--;
        }
        infoUI.text = " ";
        AmIDead = true;
        death.Play();
        resetInputs();

        // Inputs are reset now and again 2 s later, which clears any input that arrives in
        // between.
        Invoke("resetInputs", 2f);

    }

    void resetInputs()
    {
        // The owner clears the global InputManager. Remote copies clear the PlayerInputController
        // that the network stream fills.
        if (p_view.isMine)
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
        else
        {
            PlayerInputController p_inputController = GetComponent<PlayerInputController>();

            p_inputController.IsPunch = false;
            p_inputController.IsBlock = false;
            p_inputController.IsJump = false;

            p_inputController.SetAxis("Horizontal", 0);
            p_inputController.SetAxis("Vertical", 0);
            p_inputController.SetAxis("FiringX", 0);
            p_inputController.SetAxis("FiringY", 0);
        }
    }
    #endregion

    #region InitialSpawningAndSelection
    /// <summary>
    /// set the weapon spawned bool in game constants so that when player is selected
    /// they can move in world space and return bool true in game constant to true for player to actually start the game
    /// </summary>
    /// <param name="data"></param>
    [PunRPC]
    void spawnWeapons(string data)
    {
        // The list is applied only if a WeaponSpawnController exists, but the weaponSpawned flag
        // is still set after 8 s either way.
        List<WeaponAndPlacePair> pairs = JsonController.GetValueFromJSON<List<WeaponAndPlacePair>>(data);

        WeaponSpawnController wp_spawn = FindObjectOfType<WeaponSpawnController>();
        if (wp_spawn)
        {
            wp_spawn.setWeaponPairs(pairs);
            wp_spawn.spawnWeapons();
        }
        //must be true no matter what
        Invoke("setWeaponSpawned", 8f);
    }
    void setWeaponSpawned()
    {
        // This flag is what lets Update start the master's observers.
        GameConstants.weaponSpawned = true;
    }
    #endregion

    #region Environment Effects
    [PunRPC]
    void allSetStartGame(string data)
    {
        MultiplayerUIController mulUI = FindObjectOfType<MultiplayerUIController>();
        if (mulUI != null)
        {
            // The data argument is not used here.
            mulUI.roomJoinedSpawnPlayerInGame();
        }
    }

    [PunRPC]
    void PlayerFall(string data)
    {
        Debug.LogError("script off RPC");
        // Turns off these two components. Nothing in this class turns them back on.
        GetComponent<JalriTec.TPCharacter>().enabled = false;
        GetComponent<JalriTec.PlayerControl>().enabled = false;

    }
    [PunRPC]
    void PlayerReachGround(string data)
    {
        // Sets health to exactly 100 instead of adding to it.
        GetComponent<JalriTec.Stats>().health = 100;
    }
    [PunRPC]
    void EnvironmentVaultEnable(string data)
    {
        // The JSON carries the id as a string. Convert.ToInt32 throws if the string isn't a
        // number.
        int id = Convert.ToInt32(JsonController.GetValueFromJSON<string>(data));
        VaultController vault = FindObjectOfType<VaultController>();
        vault.VaultOn(id);
    }
    #endregion
    //When this gameObject is destroyed as the player has just left the game
    void OnDestroy()
    {
        // Runs whenever this copy is destroyed, including when the player leaves the game.
        miniMapItem.HideItem();
        JalriTec.HealthUI healthUI = this.GetComponent<JalriTec.HealthUI>();
        if(healthUI && healthUI.m_Image != null)
        {
            healthUI.m_Image.gameObject.SetActive(false);
        }

        // A player who leaves alive is counted out here. Players who died were already counted out
        // in confirmDeath.
        if (!AmIDead && PhotonNetwork.isMasterClient)
        {
            GameConstants.aliveCount--;
        }
    }
    /// <summary>
    /// Used by the three sound methods below, which are called from animation events.
    /// </summary>
    public FireController GernadeFireController, CrossBowFireController, RocketFireController;

    /// <summary>
    /// The weapon are added at run time so using the animation event as a work around since no library or a way to play the sound 
    /// is not possible cause the new input handle is setup for all weapons
    /// </summary>
    public void GernadeSound()
    {
        GernadeFireController.firingSound.Play();
    }
    public void CrossBowSound()
    {
        CrossBowFireController.firingSound.Play();
    }
    public void RocketLauncherSound()
    {
        RocketFireController.firingSound.Play();
    }
}


/// <summary>
/// Serializable so JsonController can turn it to and from the JSON strings used in the RPCs.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    public string playerName;
    public float x_position;
    public float y_position;
    public float z_position;
    public int photonID;
    public int textureId;
    public CharacterInfo.SpecialAbility SpecialAbility;

    public int pScore, pRank;

    /// <summary>
    /// View IDs, as strings, of players this player killed. IncrementScore and receiveKillsList
    /// keep it free of duplicates.
    /// </summary>
    public List<string> killPlayersIDs;
    public List<string> killPlayersIDsZombies;

    public bool isSandBoxPl;

    public PlayerInfo(string name, float x, float y, float z, int p_ID, int tex_id, CharacterInfo.SpecialAbility spe_ability)
    {
        x_position = x;
        y_position = y;
        z_position = z;
        playerName = name;
        photonID = p_ID;
        textureId = tex_id;
        SpecialAbility = spe_ability;
        killPlayersIDs = new List<string>();
        killPlayersIDsZombies = new List<string>();
    }
}
