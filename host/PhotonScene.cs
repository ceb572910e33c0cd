// The online match's scene "Photon", as the scene file would lay it out (the scene file is not here): the
// connection and lobby, the bots and their prefab, the weapon pickups, the plane drop with its zones, the
// storm eye, the lifts and vaults, the HUD with its MainMenuManger, and the MenuManager. Wired as the
// inspector would, with blank placeholders for art and sound.
using System.Linq;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Sets the world position rather than the local one, so the parent's placement never offsets
    /// the point; the lift floor points below rely on this by passing the lift's world position
    /// plus a floor height.
    /// </summary>
    static Transform Point(Transform parent, string name, Vector3 position)
    {
        Transform t = Child(parent, name).transform;
        t.position = position;
        return t;
    }

    /// <summary>A trigger zone of the world, found by its tag.</summary>
    static GameObject Zone(Transform parent, string name, string tag, float size)
    {
        GameObject go = Child(parent, name);
        // The tag is how the zone is told apart: the plane routes pass "heliEnter" and
        // "fallPlayer", while the two parachute zones pass "Untagged".
        go.tag = tag;
        Trigger<BoxCollider>(go, size);
        return go;
    }

    /// <summary>The online bot: the offline enemy with its network parts and a character's lift and vault parts,
    /// registered for PhotonNetwork.Instantiate.</summary>
    static GameObject BotPrefab()
    {
        var prefab = Resources.Load("Bot") as GameObject;
        // A prefab already found under "Bot" is returned unchanged, so the components below are
        // added only when the prefab is built here.
        if (prefab != null) return prefab;
        prefab = Engine.Prefab("Bot");
        Resources.Register("Bot", prefab);
        // The flag is false here; the offline scene passes true only for bots whose index gives i
        // % 3 == 2.
        AiController ai = Enemy(prefab, false);
        // This lookup relies on Enemy having left an OffLineBotController on the prefab, since
        // sounds is used without a null check; it is read only for its two sounds.
        OffLineBotController sounds = prefab.GetComponent<OffLineBotController>();
        BotBehaviorController bot = prefab.AddComponent<BotBehaviorController>();
        bot.npc = ai;
        // PhotonNetwork.Instantiate needs a PhotonView on the prefab it spawns.
        bot.p_view = prefab.AddComponent<PhotonView>();
        bot.deathSound = sounds.deathSound;
        bot.vocalSound = sounds.vocalSound;
        bot.mapItem = ai.mapItem;
        // bot.mapItem and ai.mapItem are the same component, so this disables the enemy's map item
        // as well.
        bot.mapItem.enabled = false;
        prefab.AddComponent<BotSFX>().vocal = sounds.vocalSound;
        // The parts of a character that the lifts and vaults look up on whoever enters: the kit's motor and the lift rider
        prefab.AddComponent<TPCharacter>();
        prefab.AddComponent<PlayerLiftController>().doorSound = Sound(prefab, "Door");
        return prefab;
    }

    static void BuildPhoton()
    {
        MenuManager();
        new GameObject("LoadGamePlayScreens").AddComponent<LoadGamePlayScreens>();
        new GameObject("PhotonConnectionManager").AddComponent<PhotonConnectionManager>();
        var gameController = new GameObject("GameController");
        // The tag is set before NPCManager is added, on the same object that later feeds
        // HealthDecremental.npcMngr.
        gameController.tag = "GameController";
        NPCManager npcs = gameController.AddComponent<NPCManager>();
        var light = new GameObject("Directional Light").AddComponent<Light>();
        SmoothFollow2 follow = FollowCamera();
        // The fade is put on the follow camera's object and handed to the multiplayer controller
        // as camFade.
        CameraFade fade = follow.gameObject.AddComponent<CameraFade>();
        // The ground spans 400 by 400 around the origin, the same size passed to the two parachute
        // zones.
        new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        // The HUD. Here its controls are a panel of their own (MainMenuManger.hud) under HudContol's object,
        // which stays on while they are hidden (spectating, death) for the scripts that look it up. The panel
        // and the map are hidden till the room is joined; the touch area stays on, for the spawn to find.
        MainMenuManger menu = Hud(Mode.Online);
        HudContol hud = menu.hud.GetComponent<HudContol>();
        hud.name = "HudControl";
        Transform canvas = menu.transform, h = new GameObject("HUD", typeof(RectTransform)).transform;
        // The children are copied to an array first, because moving them while walking the live
        // child list would skip some. This also runs before h joins hud, so h is never moved into
        // itself.
        foreach (Transform control in hud.transform.Cast<Transform>().ToArray()) control.SetParent(h, false);
        h.SetParent(hud.transform, false);
        // From here menu.hud is the inner panel, so hiding it hides only the controls and leaves
        // HudContol's object active.
        menu.hud = h.gameObject;
        // Transform.Find searches direct children only, so this works only because TouchArea was
        // among the controls moved into h.
        h.Find("TouchArea").SetParent(canvas, false);
        var muc = new GameObject("MultiplayerController").AddComponent<MultiplayerUIController>();
        muc.gameObject.AddComponent<PhotonView>();
        menu.mulUI = muc;
        Transform panel = Ui<Image>("ConnectionPanel", canvas).transform;
        muc.connectionStatus = Label("ConnectionStatus", panel);
        muc.connectedCount = Label("AliveCount", h);
        muc.timeUpdater = Label("TimeUpdater", canvas);
        muc.playerName = Label("PlayerName", h);
        muc.ConnectButton = Btn("ConnectButton", canvas, muc.onConnect).gameObject;
        muc.DisconnectButton = Btn("DisconnectButton", canvas, muc.onDisconnect).gameObject;
        // Only the connect button is visible at the start.
        muc.DisconnectButton.SetActive(false);
        muc.miniMap = menu.miniMap.GetComponent<bl_MiniMap>();
        muc.miniMapUI = menu.miniMap;
        muc.defaultPlayer = new GameObject("DefaultPlayer");
        muc.PlayerWithCamGO = follow.gameObject;
        muc.camFade = fade;
        muc.playerBlastSource = Sound(muc.gameObject, "Blast");
        muc.PlayerBlastClips = Clips("Blast", 5);
        muc.alertSound = Sound(muc.gameObject, "Alert");
        muc.fallSound = new AudioClip { name = "Fall" };
        muc.timer = Sound(muc.gameObject, "Timer");
        muc.p_points = new GameObject("LobbyPoints").AddComponent<PlanPoints>();
        muc.p_points.points = new Transform[4];
        // This gives four lobby points in a row, five apart: x = 100, 105, 110 and 115, all at z =
        // 100.
        for (int i = 0; i < 4; i++) muc.p_points.points[i] = Point(muc.p_points.transform, "LobbyPoint" + i, new Vector3(100 + 5 * i, 0, 100));
        // The text panel with its six labels and its back button, which leaves the room for the menu
        var texts = Ui<TextClass>("TextPanel", canvas);
        texts.counterText = Label("CounterText", texts.transform);
        texts.statusText = Label("StatusText", texts.transform);
        texts.numberText = Label("NumberText", texts.transform);
        texts.StringText = Label("StringText", texts.transform);
        texts.floatText = Label("FloatText", texts.transform);
        texts.boolText = Label("BoolText", texts.transform);
        Btn("TextBackBtn", texts.transform, texts.BackButton);
        muc.p_pointsGamePlay = new GameObject("GamePlayPoints").AddComponent<PlanPoints>();
        // The single gameplay point sits at height 300, the same height as the plane routes.
        muc.p_pointsGamePlay.points = new[] { Point(muc.p_pointsGamePlay.transform, "GamePlayPoint", new Vector3(0, 300, 0)) };

        // Weapons on the ground, and those a dead player drops
        var weapons = new GameObject("WeaponSpawnController").AddComponent<WeaponSpawnController>();
        WeaponInfo.weaponName[] kinds =
        {
            WeaponInfo.weaponName.AK47, WeaponInfo.weaponName.Pistol, WeaponInfo.weaponName.FireExtinguisher, WeaponInfo.weaponName.CrossBow,
            WeaponInfo.weaponName.Gernade, WeaponInfo.weaponName.RocketLauncher, WeaponInfo.weaponName.HealthKit,
        };
        muc.weapons = new WeaponInfo[kinds.Length];
        weapons.weapons = new GameObject[kinds.Length];
        // Each kind loads the prefab named after it plus "Pickup" (for example "AK47Pickup"). Both
        // arrays are filled from one call, so index i of muc.weapons and of weapons.weapons is the
        // same pickup.
        for (int i = 0; i < kinds.Length; i++) weapons.weapons[i] = (muc.weapons[i] = Pickup(Engine.Prefab(kinds[i] + "Pickup"), kinds[i])).gameObject;
        weapons.points = new GameObject[10];
        for (int i = 0; i < weapons.points.Length; i++)
        {
            // This places ten points 10 apart along x, from -45 at i = 0 to 45 at i = 9, all at z
            // = 20.
            weapons.points[i] = Point(weapons.transform, "WeaponPoint" + i, new Vector3(-45 + 10 * i, 0, 20)).gameObject;
            weapons.points[i].AddComponent<MeshRenderer>();
        }

        // Bots and the players' list
        var list = new GameObject("PhotonListContainer").AddComponent<PhotonListContainer>();
        list.smoothFol = follow;
        list.marker = new Sprite { name = "EnemyMarker" };
        BotController bots = new GameObject("BotController").AddComponent<BotController>();
        muc.botCon = bots;
        bots.mulUI = muc;
        bots.realPlayers = list;
        bots.botPrefab = BotPrefab();
        bots.guardZone = Child<NPCGuardZone>(bots.transform, "GuardZone");
        bots.botSpawnPoints = new GameObject[12];
        for (int i = 0; i < bots.botSpawnPoints.Length; i++)
            bots.botSpawnPoints[i] = Point(bots.transform, "BotSpawnPoint" + i, Quaternion.Euler(0, 30 * i, 0) * new Vector3(0, 0, 60)).gameObject;

        // The plane, its three routes and the drop: the leave button jumps, the parachute zones and the ground land
        var fall = new GameObject("PlayerFallInEnvironment").AddComponent<PlayerFallInEnvironment>();
        // Each hold button gets a press handler and a release handler from the fall controller.
        GameObject leave = HoldButton("LeavePlaneButton", h, fall.FallPlayer, fall.FallButtonUp);
        GameObject parachute = HoldButton("OpenParachuteButton", h, fall.PlayerOpenParachute, fall.OpenParachuteButtonUp);
        leave.SetActive(false);
        parachute.SetActive(false);
        // These two controls came from the HUD's own set and start hidden, like the leave and
        // parachute buttons.
        h.Find("GlideButton").gameObject.SetActive(false);
        h.Find("ParachuteButton").gameObject.SetActive(false);
        muc.playerFallInEnvironment = fall;
        fall.hudControl = hud;
        fall.inventoryPanel = hud.inventoryPanel;
        GameObject joystick = h.Find("Joystick").gameObject;
        fall.joystick = joystick;
        fall.buttons = new GameObject[hud.buttons.Length + 1];
        hud.buttons.CopyTo(fall.buttons, 0);
        // The joystick takes the extra last slot after the HUD buttons; with five HUD buttons it
        // sits at index 5.
        fall.buttons[hud.buttons.Length] = joystick;
        fall.playerFallInButton = leave;
        fall.plane = new GameObject("Plane");
        // Unity reports trigger contacts only when one of the two colliders has a Rigidbody, and a
        // kinematic one is not moved by physics, which leaves MovePlane to move it.
        fall.plane.AddComponent<Rigidbody>().isKinematic = true;
        Trigger<BoxCollider>(fall.plane, 4);
        fall.plane.AddComponent<MovePlane>();
        CheckPlanEnterInEnvRadius planeZones = fall.plane.AddComponent<CheckPlanEnterInEnvRadius>();
        planeZones.leavePlanButton = leave;
        planeZones.playerFallInEnv = fall;
        // The plane and its zone checker start inactive.
        fall.plane.SetActive(false);
        fall.planDifferentPositions = new GameObject("PlanePositions").AddComponent<PlaneDifferentPositions>();
        fall.planDifferentPositions.plan = fall.plane;
        fall.planDifferentPositions.planPositions = new PlanDifferentPositionTriggers[3];
        for (int i = 0; i < 3; i++)
        {
            Quaternion heading = Quaternion.Euler(0, 120 * i, 0);
            // The three routes are 120° apart. Each start is 400 back from the centre at height
            // 300 and faces along its route; for i = 0 the start is (0, 300, -400).
            Transform start = Point(fall.planDifferentPositions.transform, "PlanePosition" + i, heading * new Vector3(0, 300, -400));
            start.rotation = heading;
            PlanDifferentPositionTriggers position = start.gameObject.AddComponent<PlanDifferentPositionTriggers>();
            position.planEntryCollider = Child(start, "Route", false);
            // Positions are set in world space after parenting. For i = 0 the entry zone lands at
            // (0, 300, -200) and the fall zone at (0, 300, 100), so a rider enters before reaching
            // the centre and is dropped past it.
            Zone(position.planEntryCollider.transform, "HeliEnter", "heliEnter", 20).transform.position = heading * new Vector3(0, 300, -200);
            Zone(position.planEntryCollider.transform, "FallPlayer", "fallPlayer", 20).transform.position = heading * new Vector3(0, 300, 100);
            fall.planDifferentPositions.planPositions[i] = position;
        }
        foreach (bool warning in new[] { true, false })
        {
            // The passes build two root-level zones of size 400 that differ only in warning and
            // height: the warning zone sits at y = 120 and the landing zone at y = 20.
            CheckPlayerOpenParachute zone = Zone(null, warning ? "ParachuteWarning" : "LandingZone", "Untagged", 400).AddComponent<CheckPlayerOpenParachute>();
            zone.transform.position = new Vector3(0, warning ? 120 : 20, 0);
            zone.isWarning = warning;
            zone.leaveButton = leave;
            zone.openParachute = parachute;
            zone.hudControl = hud;
        }

        // The storm eye: the shield around the safe zone shrinks; outside it the storm hurts
        // A phase shrinks 20 in 20 s; waiting 30 s a phase leaves the 10 s rest that AreaChange counts down.
        StormEyeController storm = new GameObject("StormEye").AddComponent<StormEyeController>();
        storm.waitTime = 30;
        AreaChange area = storm.changeArea = new GameObject("AreaChange").AddComponent<AreaChange>();
        area.centrePoint = Child(area.transform, "StormCentre").transform;
        area.borderPoint = Child(area.transform, "StormBorder");
        area.stormShield = Child(area.transform, "StormShield", false);
        // The scale sets the shield's extent; its sphere trigger is built at size 0.5 on this
        // scaled object.
        area.stormShield.transform.localScale = new Vector3(160, 100, 160);
        area.stormShield.AddComponent<MeshRenderer>();
        Trigger<SphereCollider>(area.stormShield, 0.5f);
        area.stormText = Label("StormText", canvas, "Storm is coming").gameObject;
        area.stormText.SetActive(false);
        area.stormEyeInfo = Label("StormEyeInfo", h);
        area.stormEyeTimer = Label("StormEyeTimer", h);
        // The timer label pulses between normal size and 1.3 times it, back and forth without
        // stopping, once something enables the tween.
        area.transitionScale = area.stormEyeTimer.gameObject.AddComponent<TransitionScale>();
        area.transitionScale.from = Vector3.one;
        area.transitionScale.to = Vector3.one * 1.3f;
        area.transitionScale.type = TweenType.PingPong;
        area.transitionScale.oneTime = false;
        // An empty UnityEvent keeps completeAction non-null.
        area.transitionScale.completeAction = new UnityEngine.Events.UnityEvent();
        area.transitionScale.enabled = false;
        area.stormEyeInfo.gameObject.SetActive(false);
        area.stormEyeTimer.gameObject.SetActive(false);
        HealthDecremental damage = new GameObject("HealthDecremental").AddComponent<HealthDecremental>();
        // The fade colours are a purple and white; the directional light is passed in alongside
        // them.
        damage.colors = new[] { new Color(0.6f, 0.2f, 0.8f), Color.white };
        damage.dirLight = light;
        damage.npcMngr = npcs;
        damage.changeArea = area;
        damage.dangerEffact = Child(damage.transform, "DangerEffect", false);
        damage.stromEyeSource = Sound(damage.gameObject, "StormEye");
        damage.stormSource = Sound(damage.gameObject, "Storm");
        damage.stormSounds = Clips("Storm", 2);
        // The shield's collision observer reports to the damage controller, which links the
        // storm's trigger to the health loss outside it.
        area.stormShield.AddComponent<CollisionObserver>().healthDec = damage;

        // Two lifts of three floors sharing the HUD's up and down buttons, and two vaults behind walls
        var liftButtons = new GameObject("LiftButtons").AddComponent<LiftButtonsControllers>();
        liftButtons.lifts = new LiftController[2];
        for (int i = 0; i < 2; i++)
        {
            LiftController lift = new GameObject("Lift" + i).AddComponent<LiftController>();
            // The two lifts stand 30 apart at z = -40: lift 0 at x = -60 and lift 1 at x = -30.
            lift.transform.position = new Vector3(30 * i - 60, 0, -40);
            Trigger<BoxCollider>(lift.gameObject, 2);
            lift.LiftId = i;
            lift.lift = lift.gameObject;
            lift.parent = Child(lift.transform, "Cabin");
            lift.leftDoor = Child(lift.transform, "LeftDoor");
            lift.rightDoor = Child(lift.transform, "RightDoor");
            lift.leftDoor.transform.localScale = lift.rightDoor.transform.localScale = new Vector3(1.2f, 1, 1);
            lift.doorCloseCol = Child<BoxCollider>(lift.transform, "DoorBlock");
            lift.liftCloseCollider = Child<BoxCollider>(lift.transform, "Roof");
            lift.positions = new Transform[3];
            // Floor points go under LiftButtons, not under the lift, at heights 0, 6 and 12 above
            // the lift's base.
            for (int f = 0; f < 3; f++) lift.positions[f] = Point(liftButtons.transform, "Lift" + i + "Floor" + f, lift.transform.position + new Vector3(0, 6 * f, 0));
            // A value of 2 is the last index of positions, the top floor.
            lift.FinalReachPoint = 2;
            lift.liftUp = Sound(lift.gameObject, "LiftUp");
            lift.LiftOpen = Sound(lift.gameObject, "LiftOpen");
            lift.LiftClose = Sound(lift.gameObject, "LiftClose");
            liftButtons.lifts[i] = lift;
        }
        var vaults = new GameObject("VaultController").AddComponent<VaultController>();
        // The master draws the vault to open from 0 to 3.
        vaults.vaults = new GameObject[4];
        vaults.envWalls = new GameObject[4];
        vaults.vaultPos = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four vault spots sit at x = 60 and z = -20, 20, 60 and 100, each with its wall
            // and vault as children.
            vaults.vaultPos[i] = Point(vaults.transform, "VaultPos" + i, new Vector3(60, 0, 40 * i - 20)).gameObject;
            vaults.envWalls[i] = Child(vaults.vaultPos[i].transform, "Wall");
            vaults.vaults[i] = Child(vaults.vaultPos[i].transform, "Vault", false);
            VaultDoorOpen door = vaults.vaults[i].AddComponent<VaultDoorOpen>();
            // The trigger Trigger returns becomes the collider that opens the door.
            door.doorOpenCollider = Trigger<BoxCollider>(door.gameObject, 3);
            door.door = Child(door.transform, "Door");
            door.vaultLock = Child(door.transform, "Lock");
            door.doorOpenSound = Sound(door.gameObject, "VaultDoor");
            door.LockerOpenSound = Sound(door.gameObject, "VaultLock");
        }
        menu.hud.SetActive(false);
        menu.map.SetActive(false);
        var environment = new GameObject("Environment");
        // The environment object starts inactive; EnableEnvironment keeps a reference to it, since
        // a search for active objects will not find it.
        environment.SetActive(false);
        new GameObject("EnableEnvironment").AddComponent<EnableEnvironment>().env = environment;
    }
}
