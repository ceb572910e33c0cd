// The parts every battle scene holds ("TutorialMode", "OffLineMode", "Photon"), as the scenes would lay
// them out (the scene files are not here): the HUD canvas with its MainMenuManger, the follow camera, and
// the offline enemy. Blank placeholders for art and sound.
using JalriTec;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Which match the HUD serves: its pause, quit and cancel buttons call that mode's handlers.</summary>
    public enum Mode { Tutorial, Offline, Online }

    /// <summary>A HUD button that acts on pointer down and up (an EventTrigger, for the host's `down`/`up`).</summary>
    public static GameObject HoldButton(string name, Transform parent, UnityAction down, UnityAction up)
    {
        // The button is an Image carrying a pulse tween that scales it from 1 to 1.2 and back
        // without end. The tween is added disabled, so the button stays still until something
        // turns it on, and completeAction gets an empty UnityEvent rather than null.
        GameObject go = Ui<Image>(name, parent).gameObject;
        TransitionScale pulse = go.AddComponent<TransitionScale>();
        pulse.from = Vector3.one;
        pulse.to = Vector3.one * 1.2f;
        pulse.type = TweenType.PingPong;
        pulse.oneTime = false;
        pulse.completeAction = new UnityEvent();
        pulse.enabled = false;
        // Only the delegate's target and method name go into each trigger, as the persistent
        // listeners the inspector would save. The target must be a UnityEngine.Object, so a lambda
        // or other closure fails the cast, and the handler is found again by name on that object.
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        trigger.triggers.Add(Trigger(EventTriggerType.PointerDown, (Object)down.Target, down.Method.Name));
        trigger.triggers.Add(Trigger(EventTriggerType.PointerUp, (Object)up.Target, up.Method.Name));
        return go;
    }

    /// <summary>
    /// A Text child with the given text, empty by default.
    /// </summary>
    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>The main camera: SmoothFollow2 behind the player, turned by swipes.</summary>
    public static SmoothFollow2 FollowCamera()
    {
        var go = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera. Both follow distances start at 6,
        // and the swipe control turns this same follow component.
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        SmoothFollow2 follow = go.AddComponent<SmoothFollow2>();
        follow.runDistance = follow.distance = 6;
        go.AddComponent<CameraSwipeControl>().smoothFollow = follow;
        return follow;
    }

    /// <summary>The battle HUD on its canvas, with the MainMenuManger that runs it.</summary>
    public static MainMenuManger Hud(Mode mode)
    {
        // The canvas itself carries the MainMenuManger, and the HUD is only one of its children.
        // Hiding the HUD object therefore leaves the kill message, spectating message, win screen,
        // pop-up and leaderboard in place.
        Transform canvas = new GameObject("HUDCanvas", typeof(RectTransform), typeof(Canvas)).transform;
        MainMenuManger menu = canvas.gameObject.AddComponent<MainMenuManger>();
        HudContol hud = Ui<HudContol>("HUD", canvas);
        menu.hud = hud.gameObject;
        Transform h = hud.transform;

        // The health bar is a single object, read both as its RectTransform and as its Image.
        hud.playerHealth = (RectTransform)Ui<Image>("PlayerHealth", h).transform;
        hud.playerHealthImage = hud.playerHealth.GetComponent<Image>();
        // Only these five hold buttons go into hud.buttons. The glide and parachute buttons below
        // are built the same way but are left out of that array.
        hud.buttons = new[]
        {
            HoldButton("PunchButton", h, hud.OnPunchDown, hud.OnPunchUp),
            HoldButton("JumpButton", h, hud.OnJumpButtonDown, hud.OnJumpButtonUp),
            HoldButton("DiveButton", h, hud.OnDiveDown, hud.OnDiveUp),
            HoldButton("BlockButton", h, hud.OnBlockDown, hud.OnBlockUp),
            HoldButton("DanceButton", h, hud.OnDanceButtonDown, hud.OnDanceButtonUp),
        };
        HoldButton("GlideButton", h, hud.OnGlideDown, hud.OnGlideUp);
        HoldButton("ParachuteButton", h, hud.OnParachuteDown, hud.OnParachuteUp);
        // The up and down buttons act on a click, not on a hold, and start hidden.
        hud.upBtn = Btn("UpButton", h, hud.MoveUp).gameObject;
        hud.downBtn = Btn("DownButton", h, hud.MoveDown).gameObject;
        hud.upBtn.SetActive(false);
        hud.downBtn.SetActive(false);
        // The host's stick command reaches this joystick through FindObjectOfType rather than by
        // name.
        Child<CnControls.SimpleJoystick>(h, "Joystick");
        menu.joyStick = Ui<Image>("FireJoystick", h).gameObject;
        menu.joyStick.SetActive(false);
        // Online quits through OnQuit, while tutorial and offline both use OnQuitOffLineMode.
        Btn("QuitButton", h, mode == Mode.Online ? (UnityAction)menu.OnQuit : menu.OnQuitOffLineMode);
        // When no named object has a DragRecognizer, the host's drag command falls back to the
        // scene's first one, which can be this one. Pointer down and up reach PlayerTouchStart and
        // PlayerTouchEnd by name.
        var touch = Ui<TouchController>("TouchArea", h);
        touch.drag = touch.gameObject.AddComponent<DragRecognizer>();
        EventTrigger touchTrigger = touch.gameObject.AddComponent<EventTrigger>();
        touchTrigger.triggers.Add(Trigger(EventTriggerType.PointerDown, touch, "PlayerTouchStart"));
        touchTrigger.triggers.Add(Trigger(EventTriggerType.PointerUp, touch, "PlayerTouchEnd"));

        // The inventory: four slots, and the fire button shown when a gun is selected
        InventoryUIController inventory = Ui<InventoryUIController>("InventoryPanel", h);
        // Three links are set by hand: the HUD keeps the panel's object, the menu manager reaches
        // the controller, and the controller points back to the manager.
        hud.inventoryPanel = inventory.gameObject;
        menu.inventoryController = inventory;
        inventory.menuManager = menu;
        inventory.inventoryButtons = new InventoryButtonData[4];
        for (int i = 0; i < inventory.inventoryButtons.Length; i++)
        {
            // Each slot is built with no click handler, because the InventoryButtonData it should
            // call exists only after AddComponent. Its onSelect is added to the click once the
            // slot is there.
            InventoryButtonData slot = Btn("Slot" + i, inventory.transform, null).gameObject.AddComponent<InventoryButtonData>();
            slot.GetComponent<Button>().onClick.AddListener(slot.onSelect);
            slot.image = slot.GetComponent<Image>();
            // Every slot starts by showing its own EmptySlot sprite, kept as defaultImage, with
            // the highlight off and the ammo and health texts empty.
            slot.defaultImage = new Sprite { name = "EmptySlot" };
            slot.image.sprite = slot.defaultImage;
            slot.highlightSprite = Ui<Image>("Highlight", slot.transform).gameObject;
            slot.highlightSprite.SetActive(false);
            slot.ammoText = Label("Ammo", slot.transform);
            slot.healthText = Label("HealthText", slot.transform);
            slot.inventoryController = inventory;
            slot.selectSound = Sound(slot.gameObject, "Select");
            slot.healthSelect = Sound(slot.gameObject, "HealthSelect");
            inventory.inventoryButtons[i] = slot;
        }
        // The fire button is a hold button tagged with the Gun category and starts hidden. It is
        // the inventory's only weapon button.
        GameObject fire = HoldButton("FireButton", h, hud.OnFiringButtonDown, hud.OnFiringButtonUp);
        fire.AddComponent<InventoryUIButtonData>().category = WeaponInfo.weaponCategory.Gun;
        fire.SetActive(false);
        inventory.weaponButtons = new[] { fire.GetComponent<InventoryUIButtonData>() };

        menu.killCount = Label("KillCount", h, "0");
        // map and miniMap are the same object.
        menu.map = menu.miniMap = Child<bl_MiniMap>(canvas, "MiniMap").gameObject;
        menu.killMessage = Label("KillMessage", canvas);
        menu.spectatingMsg = Label("SpectatingMessage", canvas);
        // As with quitting, only Online gets its own cancel handler; tutorial and offline share
        // the offline one.
        menu.cancelBtn = Btn("CancelButton", canvas, mode == Mode.Online ? (UnityAction)menu.onCancelSpectating : menu.OnCancelSpectatingOfLineMode).gameObject;
        menu.cancelBtn.SetActive(false);
        menu.WinScreen = Ui<LevelWinScreen>("WinScreen", canvas);
        menu.WinScreen.rank = Label("Rank", menu.WinScreen.transform);
        menu.WinScreen.score = Label("Score", menu.WinScreen.transform);
        menu.WinScreen.gameObject.SetActive(false);

        // The pause pop-up, and the leaderboard shown at the match's end
        PopUpController popUp = Ui<PopUpController>("PopUp", canvas);
        // The pause pop-up waits inactive at local x -2068. Continue has a handler for each of the
        // three modes, while Cancel has one for online and one shared by offline and tutorial.
        popUp.transform.localPosition = new Vector3(-2068, 0, 0);
        Btn("ContinueButton", popUp.transform, mode == Mode.Online ? (UnityAction)popUp.OnContinue
            : mode == Mode.Offline ? (UnityAction)popUp.OnContinueOffLine : popUp.OnContinueTutorialMode);
        Btn("CancelPopUpButton", popUp.transform, mode == Mode.Online ? (UnityAction)popUp.OnCancel : popUp.OnCancelOffLine);
        menu.popUpScreen = popUp.gameObject;
        popUp.gameObject.SetActive(false);
        // LeaderBoardScreen builds a new panel on every call, and that panel is then instantiated
        // under the canvas. The HUD and the menu manager are given the instance's data and object,
        // not the built panel's.
        LeaderBoardController board = Object.Instantiate(LeaderBoardScreen(), canvas).GetComponent<LeaderBoardController>();
        board.name = "LeaderBoard";
        hud.LBData = board.LBData;
        menu.LeaderBoard = board.gameObject;
        board.gameObject.SetActive(false);
        return menu;
    }

    /// <summary>Hands an AiController the parts of its own object that it uses, as the inspector would.</summary>
    static void WireAi(AiController ai, CharacterRenderInCamera culling)
    {
        // Every lookup fetches a component that Enemy has already added to the same object, so
        // this must run after those AddComponent calls. A missing component leaves its field null.
        // The culling component sits on a child, so it is passed in.
        ai.botRigidBody = ai.GetComponent<Rigidbody>();
        ai.botAnim = ai.GetComponent<Animator>();
        ai.healthUI = ai.GetComponent<HealthUI>();
        ai.botStats = ai.GetComponent<Stats>();
        ai.ragDoll = ai.GetComponent<RagdollManager>();
        ai.m_AudioMan = ai.GetComponent<AudioManagerGAME>();
        ai.mapItem = ai.GetComponent<bl_MiniMapItem>();
        ai.characterRenderInCam = culling;
    }

    /// <summary>An offline enemy (AiController with OffLineBotController), built on a scene object or a
    /// prefab's root; a gunner also shoots (EnemyWithGun) when its animation says so.</summary>
    public static AiController Enemy(GameObject go, bool gunner)
    {
        // The NPC tag and NPCLayer mark the body. The rigidbody's rotation is frozen so physics
        // can't tip it over, and the capsule's centre is raised 1 unit above the object's origin.
        go.tag = "NPC";
        go.layer = LayerMask.NameToLayer("NPCLayer");
        Transform t = go.transform;
        Animator anim = go.AddComponent<Animator>();
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeRotation;
        go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        Trigger<SphereCollider>(go, 10);
        go.AddComponent<Stats>();
        HealthUI health = go.AddComponent<HealthUI>();
        // The health bar sits on its own child canvas, tagged HealthBars.
        GameObject canvas = Child(t, "HealthCanvas");
        canvas.tag = "HealthBars";
        HealthBar(health, canvas.transform);
        AudioManagerGAME audio = go.AddComponent<AudioManagerGAME>();
        audio.attackHitSounds = Clips("Hit", 2);
        go.AddComponent<RagdollManager>();
        // Both NPCScript and the AiController below are flagged as enemies.
        go.AddComponent<NPCScript>().isEnemy = true;
        bl_MiniMapItem mapItem = go.AddComponent<bl_MiniMapItem>();
        AiController ai = go.AddComponent<AiController>();
        ai.isEnemy = true;
        // The render-in-camera component sits on a child and watches the Body renderer, while
        // sharing the root's Animator. Its enemy list starts empty, not null.
        CharacterRenderInCamera culling = Child<CharacterRenderInCamera>(t, "RenderInCam");
        culling.meshRender = Child<SkinnedMeshRenderer>(t, "Body");
        culling.animator = anim;
        culling.enemiesInRange = new System.Collections.Generic.List<GameObject>();
        WireAi(ai, culling);
        // The offline bot controller's mapItem is the same bl_MiniMapItem that the AiController
        // gets through WireAi.
        OffLineBotController offline = go.AddComponent<OffLineBotController>();
        offline.vocalSound = Sound(go, "Vocal");
        offline.deathSound = Sound(go, "Death");
        offline.mapItem = mapItem;
        Child(t, "crosshair", false).AddComponent<SpriteRenderer>();
        // Two trigger children carry tags of their own: Reach is tagged Enemy, and BlastTarget is
        // tagged gernade.
        GameObject reach = Child(t, "Reach");
        reach.tag = "Enemy";
        Trigger<BoxCollider>(reach, 1);
        GameObject blastTarget = Child(t, "BlastTarget");
        blastTarget.tag = "gernade";
        Trigger<BoxCollider>(blastTarget, 1);
        if (gunner)
        {
            // A gunner's Gun child sits 1.2 up and 0.5 forward. Its FireController counts the
            // enemy's root as its player and fires at speed 40 for 30 damage, and EnemyWithGun is
            // handed that controller.
            GameObject gun = Child(t, "Gun");
            gun.transform.localPosition = new Vector3(0, 1.2f, 0.5f);
            FireController fire = gun.AddComponent<FireController>();
            fire.player = go;
            fire.bulletSpeed = 40;
            fire.damage = 30;
            // rocketConstant holds the bullet's ConstantForce component, not the bullet object.
            // The shell prefab is given a Rigidbody.
            fire.rocketConstant = Projectile("Bullet", false, false).GetComponent<ConstantForce>();
            fire.shell = Engine.Prefab("Shell");
            fire.shell.AddComponent<Rigidbody>();
            fire.shellPos = Child(gun.transform, "ShellPos");
            fire.firingSound = Sound(gun, "EnemyShot");
            go.AddComponent<EnemyWithGun>().fireController = fire;
        }
        return ai;
    }
}
