// The offline story scene "TutorialMode", as the scene file would lay it out (it is not here): the
// LevelController with its ten story levels and the endless levels' spawn points, the battle HUD with the
// tutorial's prompts and colliders, the follow camera. The player comes from CharacterInfoManager through
// Resources. Blank placeholders for art and sound.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Each story level's enemies (true: a gunner), the first straight behind the player's start.
    static readonly bool[][] LevelEnemies =
    {
        new bool[0], new[] { false, false }, new[] { false, false }, new[] { false, false }, new[] { false, false, false },
        new[] { false, false, false }, new[] { false, true, false }, new[] { false, true, false }, new[] { false, true, true, false }, new[] { true, false, true, false, true },
    };

    /// <summary>
    /// Hud must run before the lines that read its buttons, its inventory panel, and its FireButton
    /// and QuitButton children. The level controller is wired last, once the HUD, the camera and
    /// the tutorial exist.
    /// </summary>
    static void BuildTutorial()
    {
        MenuManager();
        new GameObject("LoadGamePlayScreens").AddComponent<LoadGamePlayScreens>();
        SmoothFollow2 camera = FollowCamera();
        MainMenuManger menu = Hud(Mode.Tutorial);
        HudContol hud = menu.hud.GetComponent<HudContol>();
        Transform h = hud.transform;
        // Transform.Find returns null for a name it can't find, so this line needs the HUD to have
        // a child named FireButton; the same holds for QuitButton.
        GameObject fire = h.Find("FireButton").gameObject;
        // All HUD buttons start hidden. ButtonController below pairs buttons 0 to 3 and the fire
        // button with level numbers.
        foreach (GameObject button in hud.buttons) button.SetActive(false);
        GameObject quit = h.Find("QuitButton").gameObject;
        quit.SetActive(false);
        hud.inventoryPanel.SetActive(false);
        // kills reuses the menu's kill counter, while the enemy counter is a new label showing 0.
        Text kills = menu.killCount, enemies = Label("EnemyCount", h, "0");

        // The tutorial's prompts on their own canvas, which the shooting lesson's end hides
        Transform canvas = new GameObject("TutorialCanvas", typeof(RectTransform), typeof(Canvas)).transform;
        TutorialScript tutorial = new GameObject("Tutorial").AddComponent<TutorialScript>();
        tutorial.tutorialTextObject = Ui<Image>("TutorialPanel", canvas).gameObject;
        tutorial.tutorialText = Label("TutorialText", tutorial.tutorialTextObject.transform);
        // The panel is hidden only after its text is made, so the text starts hidden along with
        // it.
        tutorial.tutorialTextObject.SetActive(false);
        tutorial.moveForwardHand = Ui<Image>("MoveForwardHand", canvas).gameObject;
        tutorial.swipeHand = Ui<Image>("SwipeHand", canvas).gameObject;
        // The hands point the way: one slides forward and back over the stick, the other flips its frames.
        MoveOnPath slide = tutorial.moveForwardHand.AddComponent<MoveOnPath>();
        slide.path = new[] { Vector3.zero, new Vector3(0, 100, 0) };
        slide.looptype = iTween.LoopType.pingPong;
        SpriteAnimation swipe = tutorial.swipeHand.AddComponent<SpriteAnimation>();
        swipe.animationFrames = new[] { new Sprite { name = "Hand0" }, new Sprite { name = "Hand1" } };
        tutorial.moveForwardHand.SetActive(false);
        tutorial.swipeHand.SetActive(false);
        // The panel's alpha goes from 0 to 1. completeAction is given an empty event so that it is
        // not null.
        TransitionAlpha fade = tutorial.tutorialTextObject.AddComponent<TransitionAlpha>();
        fade.from = 0;
        fade.to = 1;
        fade.completeAction = new UnityEngine.Events.UnityEvent();
        // HUD button indices used here: 0 punch, 1 jump, 2 roll, 3 block, 4 dance
        // (LevelController.DanceBtn). Hud must therefore make at least five buttons.
        tutorial.PunchBtn = hud.buttons[0];
        // This takes the first SimpleJoystick under the HUD; LevelController gets the same one.
        tutorial.joystick = h.GetComponentInChildren<CnControls.SimpleJoystick>();
        tutorial.MainCanvas = canvas.gameObject;
        tutorial.firingAudio = Sound(tutorial.gameObject, "Firing");
        tutorial.LeaderBoard = menu.LeaderBoard;
        tutorial.hud = menu.hud;
        tutorial.InventoryPanel = hud.inventoryPanel;
        ButtonController buttons = tutorial.gameObject.AddComponent<ButtonController>();
        buttons.punchButton = hud.buttons[0];
        buttons.jumpButton = hud.buttons[1];
        buttons.rollButton = hud.buttons[2];
        buttons.blockButton = hud.buttons[3];
        buttons.firingButton = fire;
        buttons.punchButtonLevel = 1;
        buttons.jumpButtonLevel = buttons.rollButtonLevel = 2;
        buttons.firingLevel = 4;
        buttons.blockButtonLevel = 4;
        buttons.healthLevel = 6;
        AudioScript click = h.gameObject.AddComponent<AudioScript>();
        click.click = Sound(click.gameObject, "Click");
        quit.GetComponent<Button>().onClick.AddListener(click.PlayClickSound);
        Text fps = Label("FPS", h);
        // FPS writes into the same Text it is added to.
        fps.gameObject.AddComponent<FPS>().print = fps;
        GameObject hint = Ui<Image>("ButtonHint", canvas).gameObject;
        buttons.buttonText = Label("ButtonHintText", hint.transform);
        hint.SetActive(false);

        // The level controller, its story levels and the endless levels' spawn points
        LevelController levels = new GameObject("LevelController").AddComponent<LevelController>();
        levels.hud = hud;
        levels.camFollow = camera;
        levels.follow = new GameObject("MiniMapCamera").AddComponent<Follow>();
        levels.follow.target = camera.transform;
        levels.mainMenuManager = menu;
        levels.enemyCount = enemies;
        levels.playerKillCount = kills;
        levels.joystick = tutorial.joystick;
        levels.miniMap = menu.miniMap.GetComponent<bl_MiniMap>();
        levels.miniMapObj = menu.miniMap;
        levels.playerBlastSource = Sound(levels.gameObject, "Blast");
        levels.PlayerBlastClips = Clips("Blast", 5);
        levels.QuitBtn = quit;
        levels.DanceBtn = hud.buttons[4];
        // There is one slot per row of LevelEnemies, ten in all.
        levels.levels = new GameObject[LevelEnemies.Length];
        var enable = levels.gameObject.AddComponent<enableColliders>();
        // Levels 1, 2 and 4 line up with collider1 to collider3 set below: Level1's MoveTrigger,
        // Level2's PunchTrigger1 and Level4's Gun pickup.
        enable.enableLevels = new[] { 1, 2, 4 };
        for (int i = 0; i < levels.levels.Length; i++)
        {
            // Level objects are named from 1 (i of 0 gives Level1) and start hidden.
            GameObject level = Child(levels.transform, "Level" + (i + 1), false);
            LevelsDef def = level.AddComponent<LevelsDef>();
            // PlayerPose sits at the level's origin, which is also the centre of its enemy ring.
            def.player = Child(level.transform, "PlayerPose");
            def.NoOfEnemies = LevelEnemies[i].Length;
            def.enemies = new AiController[def.NoOfEnemies];
            for (int e = 0; e < def.NoOfEnemies; e++)
            {
                GameObject enemy = Child(level.transform, "Enemy" + (e + 1));
                // Enemies stand on a ring of radius 4, 60 degrees apart, starting at 180. Rotating
                // (0,0,4) by 180 gives (0,0,-4), straight behind the pose; e = 1 at 240 gives
                // about (-3.46,0,-2). A fifth enemy reaches 420, the same as 60.
                enemy.transform.localPosition = Quaternion.Euler(0, 180 + 60 * e, 0) * new Vector3(0, 0, 4);
                // This enemy's flag in the row picks a gunner when true and a melee enemy when
                // false.
                def.enemies[e] = Enemy(enemy, LevelEnemies[i][e]);
            }
            levels.levels[i] = level;
        }
        Transform level1 = levels.levels[0].transform, level2 = levels.levels[1].transform;
        // Only VictoryTrigger starts active; the move and punch triggers are made hidden.
        enable.collider1 = TutorialZone(level1, "MoveTrigger", new Vector3(0, 0, 10), false, menu, false).gameObject;
        TutorialZone(level1, "VictoryTrigger", new Vector3(-10, 0, 20), true, menu, true);
        enable.collider2 = tutorial.punchCol1 = TutorialZone(level2, "PunchTrigger1", new Vector3(0, 0, 8), false, menu, false).gameObject;
        tutorial.punchCol = TutorialZone(level2, "PunchTrigger2", new Vector3(0, 0, 12), false, menu, false).gameObject;
        // levels[3] is Level4. Its hidden gun pickup is also the tutorial's Gun and
        // enableColliders' third collider.
        enable.collider3 = tutorial.Gun = Pickup(levels.levels[3].transform, "Gun", WeaponInfo.weaponName.AK47, new Vector3(0, 0, 5), false).gameObject;
        Btn("PickGunBtn", levels.levels[3].transform, tutorial.PickGun);
        Pickup(levels.levels[5].transform, "HealthKit", WeaponInfo.weaponName.HealthKit, new Vector3(2, 0, 5), true);
        // Indices 6 to 9 put a pistol in Level7 to Level10, so Level10 ends up with two pistols
        // beside its extinguisher.
        for (int i = 6; i < levels.levels.Length; i++) Pickup(levels.levels[i].transform, "Pistol", WeaponInfo.weaponName.Pistol, new Vector3(0, 0, 5), true);
        Pickup(levels.levels[7].transform, "RocketLauncher", WeaponInfo.weaponName.RocketLauncher, new Vector3(3, 0, 5), true);
        Pickup(levels.levels[8].transform, "Gernade", WeaponInfo.weaponName.Gernade, new Vector3(3, 0, 5), true);
        Pickup(levels.levels[8].transform, "CrossBow", WeaponInfo.weaponName.CrossBow, new Vector3(-3, 0, 5), true);
        Pickup(levels.levels[9].transform, "FireExtinguisher", WeaponInfo.weaponName.FireExtinguisher, new Vector3(3, 0, 5), true);
        Pickup(levels.levels[9].transform, "SparePistol", WeaponInfo.weaponName.Pistol, new Vector3(-3, 0, 5), true);

        // The first level's arrow points the way to the escape point.
        NewGuidingArrow arrow = Child<NewGuidingArrow>(level1, "GuidingArrow");
        // Find looks up the name, so this depends on the VictoryTrigger name used above; the arrow
        // is a child of Level1 too.
        arrow.targetObj = level1.Find("VictoryTrigger").gameObject;
        arrow.agent = arrow.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        arrow.arrowSprite = Child<MeshRenderer>(arrow.transform, "ArrowSprite");
        arrow.arrowSprite.material = new Material { name = "Arrow" };
        arrow.startingDistance = 20;

        levels.playerProgressiveLevelPos = new GameObject("PlayerSpawnPoints").AddComponent<PlanPoints>();
        levels.playerProgressiveLevelPos.points = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            levels.playerProgressiveLevelPos.points[i] = Child(levels.playerProgressiveLevelPos.transform, "Point" + i).transform;
            // The three points sit at x -10, 0 and 10, each 20 behind the origin.
            levels.playerProgressiveLevelPos.points[i].localPosition = new Vector3(10 * i - 10, 0, -20);
        }
        levels.enemiesProgressiveLevelPos = new GameObject("EnemiesSpawnPoints").AddComponent<EnemiesSpawnPoints>();
        // Four enemy spawn children are placed at x -15, -5, 5 and 15, each 20 ahead.
        for (int i = 0; i < 4; i++) Child(levels.enemiesProgressiveLevelPos.transform, "Point" + i).transform.localPosition = new Vector3(10 * i - 15, 0, 20);
        levels.spawnEnemy = EnemyPrefab("MeleeEnemy", false);
        levels.spawnEnemy2 = EnemyPrefab("GunEnemy", true);
    }

    /// <summary>An enemy prefab for the endless levels; its minimap icon is enabled once spawned.</summary>
    static GameObject EnemyPrefab(string name, bool gunner)
    {
        GameObject prefab = Engine.Prefab(name);
        Enemy(prefab, gunner);
        // GetComponent returns null unless the Enemy helper added a bl_MiniMapItem, so this line
        // needs that helper to add one.
        prefab.GetComponent<bl_MiniMapItem>().enabled = false;
        PlayVocalSounds vocal = prefab.AddComponent<PlayVocalSounds>();
        vocal.playerBlastSource = Sound(prefab, "Blast");
        vocal.PlayerBlastClips = Clips("Blast", 5);
        return prefab;
    }

    /// <summary>A tutorial trigger on a level's way (TutorialCollider).</summary>
    static TutorialCollider TutorialZone(Transform level, string name, Vector3 at, bool victory, MainMenuManger menu, bool active)
    {
        GameObject go = Child(level, name, active);
        go.transform.localPosition = at;
        // The zone is a 3 by 3 by 3 trigger box at the given local position.
        Trigger<BoxCollider>(go, 3);
        TutorialCollider zone = go.AddComponent<TutorialCollider>();
        zone.isVictory = victory;
        zone.miniMapObj = menu.miniMap;
        zone.hud = menu.hud;
        return zone;
    }

    static WeaponInfo Pickup(Transform parent, string name, WeaponInfo.weaponName weapon, Vector3 at, bool active)
    {
        GameObject go = Child(parent, name, active);
        go.transform.localPosition = at;
        // The named object is placed first and then handed to the overload below.
        return Pickup(go, weapon);
    }

    /// <summary>A weapon or health kit lying on the ground, picked up by walking into it (WeaponInfo).</summary>
    static WeaponInfo Pickup(GameObject go, WeaponInfo.weaponName weapon)
    {
        Trigger<BoxCollider>(go, 1);
        WeaponInfo info = go.AddComponent<WeaponInfo>();
        info.name = weapon;
        // Only HealthKit counts as Health; every other name is a Gun.
        info.category = weapon == WeaponInfo.weaponName.HealthKit ? WeaponInfo.weaponCategory.Health : WeaponInfo.weaponCategory.Gun;
        info.weaponSprite = new Sprite { name = weapon.ToString() };
        // A FireController is added to every pickup, health kits included.
        info.fireController = go.AddComponent<FireController>();
        // Rotate is told whether the pickup is a first-aid bag, which is true only for HealthKit.
        go.AddComponent<Rotate>().isFirstAidBag = weapon == WeaponInfo.weaponName.HealthKit;
        return info;
    }
}
