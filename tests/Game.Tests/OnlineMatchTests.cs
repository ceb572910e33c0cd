// The online match through the host's "Photon" scene, driven as a player and the engine would: the lobby,
// the plane drop and parachute, the storm eye, lifts and vaults, bots, kills and the result. The lobby's
// countdown and the room's size are shortened through GameConstants, where the scripts read them.
using System.Linq;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// Each test loads the "Photon" scene through Engine and plays it through Commands. Wait advances
/// game time and Send delivers a named message, such as a trigger, collision or animation event, to
/// a named object. Pointer presses or releases a UI element, Tap taps it, Stick moves the joystick
/// and Run takes a command such as "join Rival".
/// </summary>
public class OnlineMatchTests : GameTest
{
    static PlayerController Player()
    {
        // Another client's player is retagged "NPC" (see
        // AnotherClientsPlayerBecomesARedEnemyCountedAmongTheLiving), so the "Player" tag finds
        // the local one. Between the lobby and the respawn on the plane nothing carries the tag,
        // and this call then throws.
        return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    /// <summary>Connects and joins the room: the lobby player stands at a lobby point.</summary>
    static PlayerController Lobby()
    {
        Engine.LoadScene("Photon");
        // The 2.2 s cover the connection, which starts 2 s into the scene (see
        // TheSceneConnectsTwoSecondsInAndReportsEachStepTillTheRoomIsJoined), plus the join.
        Commands.Wait(2.2f);
        return Player();
    }

    /// <summary>A match of that many places that starts a second after the room is joined: the player has
    /// been on the plane for a second (and reads the HUD's input); the bots come 2 s later.</summary>
    static PlayerController Match(int places = 2)
    {
        // Both values are set before the scene loads so the scripts read them from the start. A
        // room of places holds the player and places - 1 bots: Match(4) yields three bots in
        // BotsSpawnAtTheirPointsEachAfterTheLivePlayerAndShowOnTheMinimapASecondLater.
        GameConstants.gameStartResetTime = 2;
        GameConstants.maxPlayersInRoom = places;
        Engine.LoadScene("Photon");
        Commands.Wait(6.2f);
        return Player();
    }

    /// <summary>
    /// It reads the rank label of whichever result screen is open, "Fail(Clone)" or
    /// "Victory(Clone)".
    /// </summary>
    static string Rank() { return Object.FindObjectOfType<ResultScreenController>().rankLabel.text; }

    /// <summary>
    /// GameObject.Find only sees active objects, so a hidden or missing label makes this throw
    /// rather than return an empty string.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// The screen opened last is the last child under the MenuManager, so its name, such as
    /// "Fail(Clone)", tells which screen is showing.
    /// </summary>
    static string Menu() { return Object.FindObjectOfType<MenuManager>().transform.Cast<Transform>().Last().name; }

    // ---- storm eye ------------------------------------------------------------------------------------

    [Fact]
    public void TheStormComesUpAfterTheDropAndShrinksTwentyAPhaseAroundARandomCentre()
    {
        Match();
        AreaChange area = Object.FindObjectOfType<AreaChange>();
        // Right after the drop the shield is still off. It turns on within the next 1.5 s.
        Assert.False(area.stormShield.activeSelf);

        Commands.Wait(1.5f);
        Assert.True(area.stormShield.activeSelf);
        // The centre is placed anywhere in a square of ±30 around the area's origin, so only
        // ranges are checked.
        Assert.InRange(area.centrePoint.localPosition.x, -30, 30);
        Assert.InRange(area.centrePoint.localPosition.z, -30, 30);
        // The first phase's limit is 140, and 30 s later it has stepped down by twenty to 120.
        Assert.Equal(140, area.decreaseLimit);
        Commands.Wait(30);
        Assert.Equal(120, area.decreaseLimit);
    }

    [Fact]
    public void TheShieldShrinksToThePhasesLimitUnderTheShrinkingThenTheRestCountdown()
    {
        Match();
        Commands.Wait(1.5f);
        Transform shield = Object.FindObjectOfType<AreaChange>().stormShield.transform;
        Text timer = GameObject.Find("StormEyeTimer").GetComponent<Text>();
        Assert.Equal("Circle shrinking", Text("StormEyeInfo"));
        Assert.Equal(Color.red, timer.color);
        // While the info reads "Circle shrinking" with a red timer, the shield starts between 155
        // and 160. After 21 s it holds at the phase limit of 140 and the rest countdown shows in
        // green.
        Assert.InRange(shield.localScale.x, 155, 160);

        Commands.Wait(21);
        Assert.Equal(140, shield.localScale.x, 0);
        Assert.Equal(140, shield.localScale.z, 0);
        Assert.Equal("Circle will shrink", Text("StormEyeInfo"));
        Assert.Equal(Color.green, timer.color);
    }

    [Fact]
    public void OutsideTheStormPlayerAndBotLoseFiveASecondTillThePlayersMatchEndsInDefeat()
    {
        PlayerController player = Match();
        Commands.Wait(2);
        Stats health = player.GetComponent<Stats>();
        AiController bot = Object.FindObjectOfType<BotBehaviorController>().npc;
        // OnTriggerExit on the shield marks the player and the bot as outside the storm. Three
        // seconds at five a second take 15 from a full 100, giving 85; the 80 to 90 range leaves
        // room for frame timing.
        Commands.Send("StormShield", "OnTriggerExit", "Player(Clone)");
        Commands.Send("StormShield", "OnTriggerExit", "Bot(Clone)");
        Commands.Wait(3);
        Assert.InRange(health.health, 80, 90);
        Assert.InRange(bot.botStats.health, 80, 90);
        // Outside the storm the scene's light is tinted away from white.
        Assert.NotEqual(Color.white, Object.FindObjectOfType<Light>().color);

        // Twenty seconds more at five a second empty what is left of both. The player's end shows
        // the fail screen, and the bot dies with one death sound.
        Commands.Wait(20);
        Assert.Equal("Fail(Clone)", Menu());
        Assert.True(bot.isDead);
        Assert.Single(bot.GetComponent<BotBehaviorController>().deathSound.played);
    }

    // ---- plane drop -----------------------------------------------------------------------------------

    [Fact]
    public void TheMatchPlayerRidesThePlaneFrozenWithTheHudButtonsOff()
    {
        PlayerController player = Match();
        // On the plane the player is parented to it at zero local offset with all rigidbody motion
        // frozen, so it moves only with the plane.
        Transform plane = player.transform.parent;
        Assert.Equal("Plane", plane.name);
        Assert.Equal(Vector3.zero, player.transform.localPosition);
        Assert.Equal(RigidbodyConstraints.FreezeAll, player.GetComponent<Rigidbody>().constraints);
        Assert.Null(GameObject.Find("PunchButton"));
        Assert.Null(GameObject.Find("Joystick"));
        // The follow camera's distance marks the phase: 26 on the plane, 11 in the fall and 6 on
        // the ground, as the tests below check.
        Assert.Equal(26, Object.FindObjectOfType<SmoothFollow2>().distance);

        Vector3 from = plane.position;
        Commands.Wait(1);
        // The plane covers about 50 units in one second, and the player's world position matches
        // it exactly.
        Assert.Equal(50, Vector3.Distance(from, plane.position), 1);
        Assert.Equal(plane.position, player.transform.position);
    }

    [Fact]
    public void TheLeaveButtonDropsThePlayerWhoSteersWithTheStickAndTheDropZoneDropsNoOneTwice()
    {
        PlayerController player = Match();
        // Each drop test sends HeliEnter into the plane's trigger before pressing the leave
        // button.
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        Assert.Null(player.transform.parent);
        // While the leave button is held the player falls free under gravity -900 with the glide
        // flag set and the joystick shown.
        Assert.Equal(-900, Physics.gravity.y);
        Assert.True(InputManager.IsGlide);
        Assert.NotNull(GameObject.Find("Joystick"));
        SmoothFollow2 camera = Object.FindObjectOfType<SmoothFollow2>();
        Assert.Equal(11, camera.distance);

        // Pushing the stick forward (0, 1) gives a negative z velocity within 0.2 s.
        Commands.Stick(0, 1);
        Commands.Wait(0.2f);
        Assert.True(player.GetComponent<Rigidbody>().velocity.z < 0);
        // Releasing the button clears glide and removes the leave button.
        Commands.Pointer("LeavePlaneButton", false);
        Assert.False(InputManager.IsGlide);
        Assert.Null(GameObject.Find("LeavePlaneButton"));

        // A later FallPlayer entering the plane's trigger leaves the camera at 11, so nobody is
        // dropped a second time.
        Commands.Send("Plane", "OnTriggerEnter", "FallPlayer");
        Assert.Equal(11, camera.distance);
    }

    [Fact]
    public void TheFallShowsGlideTheJumpOutOnceAndTheParachuteAfterItsAnimationOpensIt()
    {
        PlayerController player = Match();
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        // One frame lets the animator take the glide flag.
        Engine.Step();
        Animator animator = player.GetComponent<Animator>();
        Assert.True(animator.GetBool("glide"));

        PlayerFallAnimationControl fall = player.GetComponent<PlayerFallAnimationControl>();
        // Two jump-sound events in a row play the sound only once, with the clouds shown and the
        // arrow hidden.
        Commands.Send("Player(Clone)", "PlayJumpSound", null);
        Commands.Send("Player(Clone)", "PlayJumpSound", null);
        Assert.Single(fall.jumpSound.played);
        Assert.True(fall.clouds.activeSelf);
        Assert.False(fall.arrow.activeSelf);

        // The parachute appears only after its opening animation: still hidden at 0.6 s, shown by
        // 0.8 s, and the clouds are hidden with it.
        Commands.Send("Player(Clone)", "OpenParachute", null);
        Commands.Wait(0.6f);
        Assert.False(fall.parachute.activeSelf);
        Commands.Wait(0.2f);
        Assert.True(fall.parachute.activeSelf);
        Assert.False(fall.clouds.activeSelf);
    }

    [Fact]
    public void TheWarningZoneOffersTheParachuteAndTheLandingZoneOpensItForASecondAndAHalf()
    {
        PlayerController player = Match();
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        Commands.Pointer("LeavePlaneButton", false);
        // The warning zone changes gravity to -700 and offers the parachute button, which sets the
        // parachute flag only while it is held.
        Commands.Send("ParachuteWarning", "OnTriggerEnter", "Player(Clone)");
        Assert.Equal(-700, Physics.gravity.y);
        Commands.Pointer("OpenParachuteButton", true);
        Assert.True(InputManager.IsParachute);
        Commands.Pointer("OpenParachuteButton", false);
        Assert.False(InputManager.IsParachute);

        // The landing zone sets the flag on its own, removes the button and turns on the ground
        // check. After 1.5 s the flag clears again.
        Commands.Send("LandingZone", "OnTriggerEnter", "Player(Clone)");
        Assert.True(InputManager.IsParachute);
        Assert.Null(GameObject.Find("OpenParachuteButton"));
        Assert.True(player.GetComponent<CheckPlayerOnGround>().enabled);
        Commands.Wait(1.5f);
        Assert.False(InputManager.IsParachute);
    }

    [Fact]
    public void TouchingTheGroundAfterTheLandingZoneGivesBackTheHudAndTheRunningCamera()
    {
        PlayerController player = Match();
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        // A ground contact before the landing zone changes nothing: air movement stays on.
        Commands.Send("Player(Clone)", "OnCollisionEnter", "Ground");
        Assert.True(player.GetComponent<MovePlayerInAir>().enabled);

        Commands.Send("LandingZone", "OnTriggerEnter", "Player(Clone)");
        // After the landing zone, the same contact brings back the punch button and the grounded
        // animation. It turns off air movement, the ground check and the parachute, and sets
        // gravity to -9 and the camera distance to 6.
        Commands.Send("Player(Clone)", "OnCollisionEnter", "Ground");
        Assert.NotNull(GameObject.Find("PunchButton"));
        Assert.True(player.GetComponent<Animator>().GetBool(HashIDs.OnGroundBool));
        Assert.False(player.GetComponent<MovePlayerInAir>().enabled);
        Assert.False(player.GetComponent<CheckPlayerOnGround>().enabled);
        Assert.False(player.GetComponent<PlayerFallAnimationControl>().parachute.activeSelf);
        Assert.Equal(-9, Physics.gravity.y);
        Assert.Equal(6, Object.FindObjectOfType<SmoothFollow2>().distance);
    }

    // ---- lifts and vaults -----------------------------------------------------------------------------

    [Fact]
    public void TheLiftCarriesItsRiderUpAFloorOnTheHudsUpButton()
    {
        PlayerController player = Lobby();
        Commands.Send("Lift0", "OnTriggerEnter", "Player(Clone)");
        // Three seconds after the rider enters, the doors have closed and no down button is
        // offered at the bottom floor.
        Commands.Wait(3);
        Assert.Null(GameObject.Find("DownButton"));

        // Up parents the rider to the cabin. After 8 s the ride ends at height 6 with the rider
        // unparented, and 3 s later both buttons show on that floor.
        Commands.Tap("UpButton");
        Assert.Equal("Cabin", player.transform.parent.name);
        Commands.Wait(8);
        Assert.Null(player.transform.parent);
        Assert.Equal(6, player.transform.position.y, 2);
        Commands.Wait(3);
        Assert.NotNull(GameObject.Find("UpButton"));
        Assert.NotNull(GameObject.Find("DownButton"));
    }

    [Fact]
    public void ALiftOpensAgainForARiderWhoStepsInAsItsDoorsClose()
    {
        Lobby();
        Commands.Send("Lift0", "OnTriggerEnter", "Player(Clone)");
        Commands.Wait(3);
        // Stepping out and back in while the doors close reopens them. Four seconds later the up
        // button shows and the door-close collider is on again.
        Commands.Send("Lift0", "OnTriggerExit", "Player(Clone)");
        Commands.Send("Lift0", "OnTriggerEnter", "Player(Clone)");
        Commands.Wait(4);
        Assert.NotNull(GameObject.Find("UpButton"));
        Assert.True(GameObject.Find("Lift0").GetComponent<LiftController>().doorCloseCol.enabled);
    }

    [Fact]
    public void TwoLiftsRideAtOnceEachToItsFloor()
    {
        Lobby();
        Commands.Send("Lift0", "OnTriggerEnter", "Player(Clone)");
        Commands.Wait(3);
        Commands.Tap("UpButton");
        // Leaving Lift0 during its ride for Lift1 lets both cabins travel at once, each ending at
        // height 6.
        Commands.Send("Lift0", "OnTriggerExit", "Player(Clone)");
        Commands.Send("Lift1", "OnTriggerEnter", "Player(Clone)");
        Commands.Wait(3);
        Commands.Tap("UpButton");
        Commands.Wait(8);
        Assert.Equal(6, GameObject.Find("Lift0").transform.position.y, 2);
        Assert.Equal(6, GameObject.Find("Lift1").transform.position.y, 2);
    }

    [Fact]
    public void ALiftOpensAndClosesItsDoorsForABotWithoutShowingThePlayersButtonsTillThePlayerComesIn()
    {
        Match();
        Commands.Wait(2);
        LiftController lift = GameObject.Find("Lift1").GetComponent<LiftController>();
        // A bot entering sets its PlayerLiftController.Lift to this lift. The doors stay open for
        // 2 s and are closed by 4 s with a single closing sound, and no buttons show until the
        // player comes in.
        Commands.Send("Lift1", "OnTriggerEnter", "Bot(Clone)");
        Assert.Same(lift.gameObject, GameObject.Find("Bot(Clone)").GetComponent<PlayerLiftController>().Lift);
        Commands.Wait(2);
        Assert.False(lift.doorCloseCol.enabled);
        Commands.Wait(2);
        Assert.True(lift.doorCloseCol.enabled);
        Assert.Single(lift.LiftClose.played);
        Assert.False(lift.upBtn.activeSelf || lift.downBtn.activeSelf);

        Commands.Send("Lift1", "OnTriggerExit", "Bot(Clone)");
        Commands.Send("Lift1", "OnTriggerEnter", "Player(Clone)");
        Commands.Wait(3);
        Assert.True(lift.upBtn.activeSelf);
    }

    [Fact]
    public void AtTheDropTheMasterRevealsOneVaultInPlaceOfItsWall()
    {
        Match();
        VaultController vaults = Object.FindObjectOfType<VaultController>();
        // vaultToOpen picks one of four indexes. Only that vault is shown, only its wall is
        // hidden, and the other three walls stay.
        Assert.InRange(vaults.vaultToOpen, 0, 3);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i == vaults.vaultToOpen, vaults.vaults[i].activeSelf);
            Assert.Equal(i != vaults.vaultToOpen, vaults.envWalls[i].activeSelf);
        }
    }

    [Fact]
    public void AVaultDoorUnlocksAfterFiveSecondsAndSwingsFortyDegreesAfterEight()
    {
        PlayerController player = Lobby();
        Assert.NotNull(GameObject.Find("Environment"));
        // The RPC goes to all clients with the quoted string "0" as its argument. The Vault
        // trigger then sets the player's openVault animation trigger with the door collider off.
        player.p_view.RPC("EnvironmentVaultEnable", PhotonTargets.All, "\"0\"");
        VaultDoorOpen vault = Object.FindObjectOfType<VaultDoorOpen>();
        Commands.Send("Vault", "OnTriggerEnter", "Player(Clone)");
        Assert.Equal("openVault", player.GetComponent<Animator>().lastTrigger);
        Assert.False(vault.doorOpenCollider.enabled);

        // Timed from the trigger: no locker sound by 4.9 s, the lock at 45 degrees by 8.1 s, the
        // door sound and first swing by 8.3 s, and the door at 40 to 41 degrees by 10.3 s.
        Commands.Wait(4.9f);
        Assert.Empty(vault.LockerOpenSound.played);
        Commands.Wait(3.2f);
        Assert.Equal(45, vault.vaultLock.transform.localEulerAngles.z, 0);
        Commands.Wait(0.2f);
        Assert.Single(vault.doorOpenSound.played);
        Assert.True(vault.door.transform.localRotation.y > 0);
        Commands.Wait(2);
        Assert.InRange(vault.door.transform.localEulerAngles.y, 40, 41);
    }

    [Fact]
    public void ABotAtAnOpenVaultTakesTheOpeningAnimation()
    {
        Match();
        Commands.Wait(2);
        // A bot at the vault gets the same openVault trigger as the player.
        Commands.Send("Vault", "OnTriggerEnter", "Bot(Clone)");
        Assert.Equal("openVault", GameObject.Find("Bot(Clone)").GetComponent<Animator>().lastTrigger);
    }

    // ---- lobby ----------------------------------------------------------------------------------------

    [Fact]
    public void TheSceneConnectsTwoSecondsInAndReportsEachStepTillTheRoomIsJoined()
    {
        // Events reported before this test are counted first and skipped. Of the rest, only
        // progression events are kept, and the fifth colon-separated field of each is compared.
        int reported = GameAnalyticsSDK.GameAnalytics.events.Count;
        Engine.LoadScene("Photon");
        // There is no connection at 1.9 s; by 2.2 s the scene has connected and joined.
        Commands.Wait(1.9f);
        Assert.False(PhotonNetwork.connected);
        Commands.Wait(0.3f);

        Assert.Equal(new[] { "Connecting", "JoiningRoom", "RoomJoined" },
            GameAnalyticsSDK.GameAnalytics.events.Skip(reported).Where(e => e.StartsWith("Progression")).Select(e => e.Split(':')[4]));
        Assert.Equal("Joined", Object.FindObjectOfType<MultiplayerUIController>().connectionStatus.text);
        Assert.Null(GameObject.Find("ConnectionPanel"));
        Assert.Null(GameObject.Find("ConnectButton"));
        Assert.NotNull(GameObject.Find("DisconnectButton"));
        Assert.False(GameConstants.isOffLineMode);
    }

    [Fact]
    public void TheMasterCountsTheLobbyDownAndStartsTheMatchAtZero()
    {
        // With a reset time of 6, the text reads 5 seconds just after the join, with one timer
        // sound, and drops by one each second. Sandbox mode lasts until the count reaches zero,
        // when the text empties.
        GameConstants.gameStartResetTime = 6;
        Lobby();
        Assert.Equal("Game Starts in: 5 seconds", Text("TimeUpdater"));
        Assert.Single(Object.FindObjectOfType<MultiplayerUIController>().timer.played);
        Commands.Wait(1);
        Assert.Equal("Game Starts in: 4 seconds", Text("TimeUpdater"));
        Assert.True(GameConstants.sandBoxMode);

        Commands.Wait(4);
        Assert.False(GameConstants.sandBoxMode);
        Assert.Equal("", Text("TimeUpdater"));
    }

    [Fact]
    public void TheMatchClosesTheRoomFadesOutRespawnsThePlayerOnThePlaneAndFillsTheRoomWithBots()
    {
        // A reset time of 1 starts the match within the 2.2 s wait. The room is closed and hidden,
        // sandbox mode is off, and the lobby player is removed before the respawn.
        GameConstants.gameStartResetTime = 1;
        GameConstants.maxPlayersInRoom = 3;
        Engine.LoadScene("Photon");
        Commands.Wait(2.2f);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.False(GameConstants.sandBoxMode);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));

        // Two seconds on, the fade is black and the player is back on the plane as the only living
        // one. After 3 s more, two bots fill the room of three.
        Commands.Wait(2);
        Assert.Equal(Color.black, Object.FindObjectOfType<CameraFade>().currentColor);
        Assert.Equal("Plane", Player().transform.parent.name);
        Assert.True(GameConstants.shouldStartStormEye);
        Assert.Equal(1, GameConstants.aliveCount);

        Commands.Wait(3);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("NPC").Length);
        Assert.Equal(3, GameConstants.aliveCount);
    }

    [Fact]
    public void FiveSecondsIntoTheMatchHalfTheWeaponPointsGetAPickupAndEightLaterTheWeaponsCount()
    {
        Match();
        Assert.Empty(Object.FindObjectsOfType<WeaponInfo>());
        Commands.Wait(2);

        // Half the points get a pickup, by integer division, so 7 points would give 3. Each pickup
        // sits on its own point, and weaponSpawned only turns true 8 s later.
        Vector3[] points = Object.FindObjectOfType<WeaponSpawnController>().points.Select(p => p.transform.position).ToArray();
        WeaponInfo[] pickups = Object.FindObjectsOfType<WeaponInfo>();
        Assert.Equal(points.Length / 2, pickups.Length);
        Assert.All(pickups, w => Assert.Contains(w.transform.position, points));
        Assert.Equal(pickups.Length, pickups.Select(w => w.transform.position).Distinct().Count());
        Assert.False(GameConstants.weaponSpawned);
        Commands.Wait(8);
        Assert.True(GameConstants.weaponSpawned);
    }

    [Fact]
    public void TwoSecondsAfterSpawningThePlayersCharacterItsLookAndAbilityAreSet()
    {
        // With character 10 selected, health reads 100 at the spawn. Two seconds later it reads
        // 200, with the "Stickman 11" material and the aim cross-hair.
        PreferenceManager.SelectedCharacter = 10;
        PlayerController player = Lobby();
        Assert.Equal(100, player.GetComponent<Stats>().health);
        Commands.Wait(2);
        Assert.Equal(200, player.GetComponent<Stats>().health);
        Assert.Equal("Stickman 11", player.mainMeshRederer[0].material.name);
        Assert.True(player.pl_behav.aimCrossHair.activeSelf);
    }

    [Fact]
    public void AnotherClientsPlayerBecomesARedEnemyCountedAmongTheLiving()
    {
        PlayerController player = Match();
        // "join Rival" adds another client's player named Rival. On this client it is tagged NPC
        // on NPCLayer, has its AI on and a red name label with its health bar, and raises the
        // living count to 2.
        Commands.Run("join Rival");
        GameObject remote = GameObject.Find("Rival");

        Assert.Equal("NPC", remote.tag);
        Assert.Equal(LayerMask.NameToLayer("NPCLayer"), remote.layer);
        Assert.True(remote.GetComponent<AiController>().enabled);
        Assert.Equal(Color.red, remote.GetComponent<PlayerController>().infoUI.color);
        Assert.Equal("Rival", remote.GetComponent<PlayerController>().infoUI.text);
        Assert.True(remote.GetComponent<PlayerBehaviorController>().healthCanvas.activeSelf);
        Assert.Equal("Player", player.tag);
        Assert.Equal(2, GameConstants.aliveCount);
    }

    [Fact]
    public void TheLocalPlayerGetsTheOrbitCameraAndTheBattleMenusPlayerAndGuns()
    {
        PlayerController player = Lobby();
        MainMenuManger menu = Object.FindObjectOfType<MainMenuManger>();
        // The local player is wired to the orbit camera, the main menu's player and gun
        // controller, and the touch controller.
        Assert.True(player.pl_behav.orbitCamera.enabled);
        Assert.Same(player, menu.player);
        Assert.Same(player.GetComponent<InventoryGunController>(), menu.gunController);
        Assert.Same(player.gameObject, Object.FindObjectOfType<TouchController>().player);
    }

    [Fact]
    public void TheOwnersInputReachesItsCopyOnTheOtherClients()
    {
        Lobby();
        Commands.Run("join Rival");
        PlayerInputController input = GameObject.Find("Rival").GetComponent<PlayerInputController>();

        // Jump and stick input given here shows on Rival's input controller within 0.2 s, and the
        // release clears the jump again.
        Commands.Pointer("JumpButton", true);
        Commands.Stick(1, 0);
        Commands.Wait(0.2f);
        Assert.True(input.IsJump);
        Assert.Equal(1, input.GetAxis("Horizontal"));
        Commands.Pointer("JumpButton", false);
        Commands.Wait(0.2f);
        Assert.False(input.IsJump);
    }

    // ---- bots -----------------------------------------------------------------------------------------

    [Fact]
    public void BotsSpawnAtTheirPointsEachAfterTheLivePlayerAndShowOnTheMinimapASecondLater()
    {
        // With four places, three bots spawn on spawn points, each targeting the player and listed
        // in the guard zone. Their minimap items and vocal sounds start 1.5 s later.
        PlayerController player = Match(4);
        Commands.Wait(2);
        BotController controller = Object.FindObjectOfType<BotController>();
        BotBehaviorController[] bots = Object.FindObjectsOfType<BotBehaviorController>();
        Assert.Equal(3, bots.Length);
        Assert.Equal(4, GameConstants.aliveCount);
        Assert.All(bots, b => Assert.Same(player.gameObject, b.getTarget()));
        Assert.All(bots, b => Assert.Contains(b.transform.position, controller.botSpawnPoints.Select(p => p.transform.position)));
        Assert.Equal(3, controller.guardZone.npc_list.Count);
        Assert.All(bots, b => Assert.False(b.mapItem.enabled));

        Commands.Wait(1.5f);
        Assert.All(bots, b => Assert.True(b.mapItem.enabled));
        Assert.All(bots, b => Assert.NotEmpty(b.vocalSound.played));
    }

    [Fact]
    public void ABotThatLeftAliveIsBuiltAgainWithItsTargetOnceTheWeaponsAreOut()
    {
        PlayerController player = Match(3);
        Commands.Wait(2);
        BotBehaviorController gone = Object.FindObjectOfType<BotBehaviorController>();
        // The bot is moved to a known spot before its network object is destroyed, so the rebuilt
        // bot can be found there. The living count drops to 2 at once and is back to 3 within 11
        // s.
        Vector3 left = new Vector3(5, 0, 7);
        gone.transform.position = left;
        PhotonNetwork.Destroy(gone.p_view);
        Engine.Step();
        Assert.Equal(2, GameConstants.aliveCount);

        Commands.Wait(11);
        Assert.Equal(3, GameConstants.aliveCount);
        BotBehaviorController[] bots = Object.FindObjectsOfType<BotBehaviorController>();
        Assert.Equal(2, bots.Length);
        Assert.All(bots, b => Assert.Same(player.gameObject, b.getTarget()));
        Assert.Contains(bots, b => b.transform.position == left);
    }

    [Fact]
    public void BotsWhosePlayerIsGoneLookForAnotherWithoutFailing()
    {
        PlayerController player = Match(3);
        Commands.Wait(2);
        // Destroying the player's network object leaves the bots without their target. The test
        // passes only if nothing is logged as an error over the next 2 s.
        PhotonNetwork.Destroy(player.p_view);
        Commands.Wait(2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABotKilledByThePlayerScoresForHimAndGoesFourSecondsLater()
    {
        PlayerController player = Match();
        Commands.Wait(2);
        BotBehaviorController bot = Object.FindObjectOfType<BotBehaviorController>();
        // Reach entering NormalRange and the player's attack event with "1" and "100" kill the
        // bot, which scores a kill for the player and mutes the bot's voice.
        Commands.Send("NormalRange", "OnTriggerEnter", "Reach");
        Commands.Send("Player(Clone)", "AttackHitEvent", "1", "100");

        Assert.Single(bot.deathSound.played);
        Assert.True(bot.vocalSound.mute);
        Assert.Equal(1, player.playerData.pScore);
        Assert.Equal("1", Text("KillCount"));
        // The dead bot still exists at 3.8 s and is destroyed by 4.1 s. Unity's overloaded ==
        // reports a destroyed object as null, hence the comparisons instead of Assert.Null.
        Commands.Wait(3.8f);
        Assert.True(bot != null);
        Commands.Wait(0.3f);
        Assert.True(bot == null);
        Assert.Equal(1, GameConstants.aliveCount);
    }

    // ---- deaths and the end -----------------------------------------------------------------------------

    [Fact]
    public void APlayerBeatenByABotEndsOnTheFailScreenRankedAmongTheLiving()
    {
        PlayerController player = Match(3);
        Commands.Wait(2);
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        // The player has come down beside a bot, which turns to him.
        player.transform.position = GameObject.Find("Bot(Clone)").transform.position + new Vector3(0, 0, 2);
        Commands.Send("NormalRange", "OnTriggerEnter", "Reach");
        Commands.Send("Bot(Clone)", "AttackHitEvent", "1", "100");
        // The bot's hit takes health to zero. Within 0.6 s the fail screen shows rank 3 among the
        // three still living, and the kill message names LocalPlayer.
        Assert.Equal(0, player.GetComponent<Stats>().health);
        Commands.Wait(0.6f);
        Assert.Equal("Fail(Clone)", Menu());
        Assert.Equal("3", Rank());
        Assert.EndsWith(" eliminated LocalPlayer", Text("KillMessage"));
    }

    [Fact]
    public void APlayersDeathIsAnnouncedForThreeSecondsAndCountedOnce()
    {
        PlayerController victim = Match(3);
        // A second player is instantiated here to act as the killer. PlayerDeath with it names
        // Rival in the kill message, drops the living count by one and removes the HUD, and the
        // message clears 3 s later.
        PlayerController killer = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0).GetComponent<PlayerController>();
        killer.playerData.playerName = "Rival";
        Commands.Wait(2);
        int alive = GameConstants.aliveCount;

        victim.PlayerDeath(killer.gameObject);
        Commands.Wait(0.6f);
        Assert.Equal("Rival eliminated LocalPlayer", Text("KillMessage"));
        Assert.True(victim.AmIDead);
        Assert.Equal(alive - 1, GameConstants.aliveCount);
        Assert.Null(GameObject.Find("HUD"));
        Commands.Wait(3);
        Assert.Equal("", Text("KillMessage"));
    }

    [Fact]
    public void APlayerKilledByAnotherPlayerWatchesHimTillHeCancelsToTheFailScreen()
    {
        Match();
        Commands.Send("Plane", "OnTriggerEnter", "HeliEnter");
        Commands.Pointer("LeavePlaneButton", true);
        Commands.Run("join Rival");
        Commands.Wait(2);
        // Rival's EnemyCollider in range and Rival's attack event kill the player, who spectates
        // Rival without errors. Cancel opens the fail screen one frame later.
        Commands.Send("NormalRange", "OnTriggerEnter", "Rival/EnemyCollider");
        Commands.Send("Rival", "AttackHitEvent", "1", "100");
        Commands.Wait(0.6f);

        Assert.Equal("Rival eliminated LocalPlayer", Text("KillMessage"));
        Assert.Equal("Spectating: Rival", Text("SpectatingMessage"));
        Assert.Same(GameObject.Find("Rival").transform, Object.FindObjectOfType<SmoothFollow2>().target);
        Assert.Empty(Engine.Errors);
        Commands.Tap("CancelButton");
        Engine.Step();
        Assert.Equal("Fail(Clone)", Menu());
    }

    [Fact]
    public void TheLastOneStandingWinsOnceTheWeaponsAreOut()
    {
        Match();
        Commands.Wait(2);
        Commands.Send("NormalRange", "OnTriggerEnter", "Reach");
        Commands.Send("Player(Clone)", "AttackHitEvent", "1", "100");
        // By 4.2 s the bot is gone and one player lives, yet no victory shows until the weapons
        // are out. Four more seconds bring the victory screen with rank 1.
        Commands.Wait(4.2f);
        Assert.Equal(1, GameConstants.aliveCount);
        Assert.Null(GameObject.Find("Victory(Clone)"));

        Commands.Wait(4);
        Assert.Equal("Victory(Clone)", Menu());
        Assert.Equal("1", Rank());
    }

    [Fact]
    public void LeavingTheMatchRanksThePlayerAmongTheLivingPaysForRankAndKillsAndOffersTheNextBattle()
    {
        // PlayerScore starts at 4 so that the single kill shows as 5.
        PlayerPrefs.SetInt("PlayerScore", 4);
        Match(3);
        Commands.Wait(2);
        Commands.Send("NormalRange", "OnTriggerEnter", "Reach");
        Commands.Send("Player(Clone)", "AttackHitEvent", "1", "100");
        Commands.Wait(4.2f);
        int gems = PreferenceManager.getGems();

        // Quitting after one kill in a room of three ranks the player 2nd, pays 40 gems shown as
        // "+40", and leaves PlayerScore and TotalKills at 5.
        Commands.Tap("QuitButton");
        Commands.Tap("ContinueButton");
        Engine.Step();
        Assert.Equal("Fail(Clone)", Menu());
        Assert.Equal("2", Rank());
        Assert.Equal("+40", Text("GemsWon"));
        Assert.Equal(gems + 40, PreferenceManager.getGems());
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("TotalKills"));

        // The Battle button leads to character selection.
        Commands.Tap("BattleBtn");
        Assert.Equal(MenuManager.MenuStates.CHARACTERSELECTION, SingeltonBase<MenuManager>.Instance.GetCurrentMenuState());
    }

    [Fact]
    public void TheDisconnectButtonLeavesTheRoomAndTakesThePlayersAway()
    {
        Lobby();
        MultiplayerUIController muc = Object.FindObjectOfType<MultiplayerUIController>();
        // Disconnecting points the minimap back at the default player, hides it, leaves the room
        // and removes the player.
        Commands.Tap("DisconnectButton");
        Assert.Same(muc.defaultPlayer, muc.miniMap.m_Target);
        Assert.False(muc.miniMapUI.activeSelf);
        Assert.Null(PhotonNetwork.room);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.Null(GameObject.Find("DisconnectButton"));

        // Connecting again joins once: one lobby player, a countdown of a second a second.
        Commands.Tap("ConnectButton");
        Commands.Wait(2.2f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        int left = GameConstants.gameStartTime;
        Commands.Wait(2);
        Assert.Equal(left - 2, GameConstants.gameStartTime);
    }
}
