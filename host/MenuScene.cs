// The "Menu" scene and the MenuManager prefab that every scene with menus holds: each screen the menu
// manager opens is a prefab holding its controller and the objects that controller looks up, its buttons
// wired to the controller's handlers as the inspector would wire them (README.md lists them), with blank
// placeholders for art.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using States = MenuManager.MenuStates;
using Kind = AchievementInfo.AchievementType;

public static partial class Scenes
{
    /// <summary>
    /// The template is built once, on the first MenuManager call, and kept in this static field.
    /// Every later call, in any scene, instantiates a copy of it instead of building the screens
    /// again.
    /// </summary>
    static GameObject menuManagerPrefab;

    /// <summary>The menu scene: the menu manager with its services, and LoadMenuScreens, which opens
    /// character selection.</summary>
    static void BuildMenu()
    {
        // The manager and its services are already in the scene when LoadMenuScreens is added.
        MenuManager();
        new GameObject("LoadMenuScreens").AddComponent<LoadMenuScreens>();
    }

    /// <summary>The MenuManager prefab's instance, with what its menus need: the characters, billing, the ad,
    /// analytics and leaderboard managers and the music. Every scene with menus holds them; the first of
    /// each is kept across scenes and later duplicates destroy themselves (SingeltonBase). Billing keeps
    /// itself but is no SingeltonBase, so it is built only where none is kept yet.</summary>
    public static MenuManager MenuManager()
    {
        // The looping music source is created here and handed to the manager at the end, as
        // BgSound.
        var music = new GameObject("BackgroundSound").AddComponent<BackgroundSound>();
        music.BGSound = music.gameObject.AddComponent<AudioSource>();
        music.BGSound.loop = true;
        // Characters builds a fresh CharacterInfoManager with its fifteen characters on every
        // call, as the other services below are built anew.
        Characters();
        if (Object.FindObjectOfType<InAppHandler>() == null) new GameObject("InAppHandler").AddComponent<InAppHandler>();
        new GameObject("GAManager").AddComponent<GAManager>();
        new GameObject("TapdaqManager").AddComponent<TapdaqManager>();
        new GameObject("NORRELIATapdaqHandler").AddComponent<NORRELIATapdaqHandler>();
        new GameObject("Admanager").AddComponent<Admanager>();
        new GameObject("LeaderBoardManager").AddComponent<LeaderBoardManager>();
        // Each AchievementsManager gets achievement assets built anew from the ids in
        // Achievements.
        new GameObject("AchievementsManager").AddComponent<AchievementsManager>().achievements = Achievements();
        if (menuManagerPrefab == null) menuManagerPrefab = MenuManagerPrefab();
        // Instantiate gives the copy a "(Clone)" suffix, so it is renamed to MenuManager.
        var manager = Object.Instantiate(menuManagerPrefab).GetComponent<MenuManager>();
        manager.name = "MenuManager";
        manager.BgSound = music.BGSound;
        return manager;
    }

    static GameObject MenuManagerPrefab()
    {
        GameObject root = Engine.Prefab("MenuManager");
        root.AddComponent<Canvas>();
        var manager = root.AddComponent<MenuManager>();
        // Fourteen entries map each MenuStates value to its screen prefab. QUIT is a bare screen
        // with no controller, and the LEADERBOARD entry gets its own panel, separate from the copy
        // each HUD instantiates.
        manager.menus = new[]
        {
            Entry(States.MAINMENU, MainMenu()), Entry(States.CHARACTERSELECTION, CharacterSelection()),
            Entry(States.MODE, ModeSelection()), Entry(States.LEVELSELECTION, LevelSelection()),
            Entry(States.LOADING, Loading()), Entry(States.RATEUS, RateUs()), Entry(States.POPUP, PopUp()),
            Entry(States.QUIT, Screen(Engine.Prefab("Quit"))), Entry(States.LEVELCOMPLETE, LevelResult("LevelComplete", false)),
            Entry(States.LEVELFAILED, LevelResult("LevelFailed", true)), Entry(States.VICTORY, BattleResult("Victory")),
            Entry(States.FAIL, BattleResult("Fail")), Entry(States.TUTORIALOVER, TutorialOver()),
            Entry(States.LEADERBOARD, Screen(LeaderBoardScreen()))
        };
        // The IAP screen is a bare prefab. The kill animation has four blank frames and plays them
        // once, since isLoop is false.
        manager.RewardScreen = RewardScreen();
        manager.IapScreen = Engine.Prefab("IapScreen");
        manager.killAnimation = Engine.Prefab("KillAnimation");
        var kill = manager.killAnimation.AddComponent<SpriteAnimation>();
        kill.animationFrames = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        kill.isLoop = false;
        return root;
    }

    static MenuManager.Menu Entry(States state, GameObject prefab)
    {
        // Each entry is named after its prefab, so the menu names are the Engine.Prefab names,
        // such as MainMenu or LevelFailed.
        return new MenuManager.Menu { name = prefab.name, state = state, menuPrefab = prefab };
    }

    // ---- the screens ------------------------------------------------------------------------------------

    static GameObject MainMenu()
    {
        // Most buttons call the MainMenuController. The online start button instead calls a
        // Mainmenus component added to the same screen.
        GameObject screen = Engine.Prefab("MainMenu");
        var c = screen.AddComponent<MainMenuController>();
        Btn("PlayBtn", screen.transform, c.OnPlay);
        Btn("RateUsBtn", screen.transform, c.OnRateUs);
        Btn("PopUpBtn", screen.transform, c.OnPopUp);
        Btn("RemoveAdsBtn", screen.transform, c.OnRemoveAds);
        Btn("AchievementsBtn", screen.transform, c.OnShowAchievements);
        Btn("OnlineStartBtn", screen.transform, screen.AddComponent<Mainmenus>().onStart);
        return Screen(screen);
    }

    static GameObject CharacterSelection()
    {
        GameObject screen = Engine.Prefab("CharacterSelection");
        Transform t = screen.transform;
        var c = screen.AddComponent<CharacterSelectionController>();
        // Fifteen matches the fifteen characters Characters builds, and both name index i
        // "Stickman i+1".
        int count = 15;
        c.PlayerParent = Node("Players", t);
        c.players = new GameObject[count];
        c.playerAnim = new Animator[count];
        c.pos = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // Player i sits at local x 3i, and pos[i] holds -3i. For example, with PlayerParent
            // moved to pos[2] = (-6, 0, 0), Stickman 3 at local x 6 comes to x 0 under the
            // parent's parent.
            c.playerAnim[i] = Ui<Animator>("Stickman " + (i + 1), c.PlayerParent.transform);
            c.players[i] = c.playerAnim[i].gameObject;
            c.players[i].transform.localPosition = new Vector3(3 * i, 0, 1.8f);
            c.pos[i] = new Vector3(-3 * i, 0, 0);
        }
        c.MainPlayerMaterial = new Material { name = "MainPlayer" };
        c.TotalKills = Label("Kills", t);
        c.gemsCount = Label("Gems", t);
        c.CoinsCount = Label("Coins", t);
        c.coinSound = Ui<AudioSource>("CoinSound", t);
        c.IAPsource = Ui<AudioSource>("IAPSound", t);
        // The character screen gets its own gems panel; ModeSelection builds a separate one with
        // the same helper.
        c.GemsScreen = GemsPanel(t).gameObject;
        c.unlockedByKillsPanel = Node("UnlockedByKillsPanel", t);
        c.unlockedByKillsText = Label("UnlockAtKills", c.unlockedByKillsPanel.transform);
        // The ad button's label is a child of the button, which sits on the kills panel and calls
        // WatchAd.
        c.AdBtnText = Label("AdBtnText", Btn("UnlockByVideoBtn", c.unlockedByKillsPanel.transform, c.WatchAd).transform);
        c.unlockedByIAPPanel = Node("UnlockedByIAPPanel", t);
        c.iapPriceText = Label("IapPrice", c.unlockedByIAPPanel.transform);
        Btn("UnlockCharBtn", c.unlockedByIAPPanel.transform, c.characterUnlock);
        c.specialAbilityPanel = Node("SpecialAbilityPanel", t);
        c.specialAbilityDescriptionText = Label("SpecialAbility", c.specialAbilityPanel.transform);
        c.selectedButton = Btn("SelectBtn", t, c.OnSelectedBtn);
        c.selectedSprite = new Sprite { name = "Selected" };
        c.unselectedSprite = new Sprite { name = "Unselected" };
        // The online button gets a disabled ping-pong pulse from 1 to 1.1 in x and y, with z left
        // at 1. It stays still until enabled.
        c.OnlineBtn = Btn("PlayOnlineBtn", t, c.OnPlay).gameObject;
        var pulse = c.OnlineBtn.AddComponent<TransitionScale>();
        pulse.enabled = false;
        pulse.from = Vector3.one;
        pulse.to = new Vector3(1.1f, 1.1f, 1);
        pulse.type = TweenType.PingPong;
        pulse.oneTime = false;
        pulse.completeAction = new UnityEvent();
        // The online button's text starts hidden. Its slide from (0, -100) neither runs on start
        // nor stops after one run, and on completing it calls the controller's DisableBtnText by
        // name.
        c.OnlineBtnText = Node("OnlineBtnText", t);
        c.OnlineBtnText.SetActive(false);
        var slide = c.OnlineBtnText.AddComponent<TransitionMove>();
        slide.from = new Vector2(0, -100);
        slide.runOnStart = slide.oneTime = false;
        slide.completeAction = new UnityEvent();
        slide.completeAction.AddPersistentListener(c, "DisableBtnText");
        c.LoadindScreen = Node("LoadingScreen", t);
        c.LoadindScreen.SetActive(false);
        Btn("PlayOfflineBtn", t, c.OnPlayOffline);
        Btn("BattleBtn", t, c.OnBattle);
        Btn("GemsBtn", t, c.OnGemsBtnPressed);
        Btn("NextBtn", t, c.OnNextCharacter);
        Btn("PreviousBtn", t, c.OnPreviousCharacter);
        Btn("BackBtn", t, c.OnBack);
        Btn("LeaderboardBtn", t, c.OnShowLeaderboard);
        Btn("AchievementsBtn", t, c.OnShowAchievements);
        Btn("RateUsBtn", t, c.OnRateUs);

        // The swipe area is built like the HUD's touch area: a DragRecognizer of its own, a swipe
        // sound and a link back to the controller. Pointer down and up reach CheckPlayerTouch and
        // CheckPlayerTouchUp by name.
        var swipe = Ui<CharacterSelectionSwipe>("PlayerTouch", t);
        swipe.drag = swipe.gameObject.AddComponent<DragRecognizer>();
        swipe.swipeSound = swipe.gameObject.AddComponent<AudioSource>();
        swipe.characterSelectionSelection = c;
        var touch = swipe.gameObject.AddComponent<EventTrigger>();
        touch.triggers.Add(Trigger(EventTriggerType.PointerDown, swipe, "CheckPlayerTouch"));
        touch.triggers.Add(Trigger(EventTriggerType.PointerUp, swipe, "CheckPlayerTouchUp"));
        // PlayerParent goes into the screen's objectsToDisable.
        return Screen(screen, c.PlayerParent);
    }

    /// <summary>The gems panel: it waits off screen, inactive, until a controller slides it in.</summary>
    static ModeSelectionController GemsPanel(Transform parent)
    {
        // The panel starts inactive at local y -1227. Its back button goes through the argument
        // overload, so a click calls OnBack with false.
        var gems = Ui<ModeSelectionController>("GemsScreen", parent);
        gems.transform.localPosition = new Vector3(0, -1227, 0);
        gems.gemsCount = Label("GemsCount", gems.transform);
        gems.CoinsCount = Label("CoinsCount", gems.transform);
        gems.AdBtnText = Label("AdBtnText", Btn("WatchAdBtn", gems.transform, gems.WatchAd).transform);
        Btn("BuyGemsBtn", gems.transform, gems.InAppBtn);
        Btn("GemsBackBtn", gems.transform, gems, "OnBack", false);
        gems.gameObject.SetActive(false);
        return gems;
    }

    /// <summary>
    /// Mode selection has a gems panel of its own, separate from the character screen's.
    /// </summary>
    static GameObject ModeSelection()
    {
        GameObject screen = Engine.Prefab("ModeSelection");
        var c = screen.AddComponent<ModeSelectionController>();
        c.gemsCount = Label("ModeGems", screen.transform);
        c.CoinsCount = Label("ModeCoins", screen.transform);
        c.onlineBtn = Btn("ModePlayBtn", screen.transform, c.OnPlay).gameObject;
        Btn("ModeOfflineBtn", screen.transform, c.OnPlayOffline);
        c.GemsScreen = GemsPanel(screen.transform).gameObject;
        return Screen(screen);
    }

    static GameObject LevelSelection()
    {
        GameObject screen = Engine.Prefab("LevelSelection");
        Transform t = screen.transform;
        var c = screen.AddComponent<LevelSelectionController>();
        // Both arrays have eleven places for ten level buttons; the last place is filled below by
        // the endless button.
        c.lockBtn = new GameObject[11];
        c.lvlNum = new GameObject[11];
        for (int i = 0; i < 10; i++)
        {
            // Each level button passes its own number to SelectedLvl, so Level1Btn sends 1 and
            // Level10Btn sends 10.
            Button level = Btn("Level" + (i + 1) + "Btn", t, c, "SelectedLvl", i + 1);
            c.lockBtn[i] = Node("Lock", level.transform);
            c.lvlNum[i] = Label("Number", level.transform, (i + 1).ToString()).gameObject;
            // At first only level 1 shows its number. For i = 0 the lock is off and the number on;
            // for i = 1 to 9 the lock is on and the number off.
            c.lockBtn[i].SetActive(i > 0);
            c.lvlNum[i].SetActive(i == 0);
        }
        c.selectedSprit = new Sprite { name = "SelectedLevel" };
        Button infinite = Btn("InfiniteBtn", t, c.OnInfinite);
        c.infinityLockBtn = Node("InfinityLock", infinite.transform);
        c.InfinityTest = Node("InfinityText", infinite.transform);
        // The endless text starts hidden, while its lock node stays active, as on the locked
        // levels.
        c.InfinityTest.SetActive(false);
        // The endless button comes after the ten levels in both lists: ten played levels unlock it too.
        c.lockBtn[10] = c.infinityLockBtn;
        c.lvlNum[10] = c.InfinityTest;
        c.LoadingImage = Node("LoadingImage", t);
        c.LoadingImage.SetActive(false);
        Btn("LevelBackBtn", t, c.OnBack);
        return Screen(screen);
    }

    static GameObject Loading()
    {
        GameObject screen = Engine.Prefab("Loading");
        // The loading controller's sound is an AudioSource on the screen itself.
        screen.AddComponent<LoadingController>().sound = screen.AddComponent<AudioSource>();
        return Screen(screen);
    }

    /// <summary>The rate-us dialog: when it closes, its panel slides down off screen, and the screen goes when
    /// the slide ends.</summary>
    static GameObject RateUs()
    {
        GameObject screen = Engine.Prefab("RateUs");
        var c = screen.AddComponent<RateUsController>();
        // The three answer buttons sit on a panel, and that panel is what slides.
        Transform panel = Ui<Image>("RateUsPanel", screen.transform).transform;
        Btn("YesBtn", panel, c.OnYes);
        Btn("MayBeBtn", panel, c.OnMayBe);
        Btn("DontShowBtn", panel, c.OnDontShow);
        var slide = panel.gameObject.AddComponent<TransitionMove2>();
        slide.to = new Vector2(0, -1227);
        slide.duration = 0.5f;
        slide.runOnStart = false;
        slide.completeAction = new UnityEvent();
        // Screen adds a DestoryWithAnimation with no animations, and its list is then replaced by
        // this slide. The slide's completion calls DestoryOnAnimationComplete by name. Screen
        // returns the same object, so returning screen is unchanged.
        var close = Screen(screen).GetComponent<DestoryWithAnimation>();
        close.animations = new[] { slide };
        slide.completeAction.AddPersistentListener(close, "DestoryOnAnimationComplete");
        return screen;
    }

    static GameObject PopUp()
    {
        // Unlike the HUD's pause pop-up, the menu's pop-up always uses OnContinue and OnCancel,
        // the handlers the HUD uses in online mode.
        GameObject screen = Engine.Prefab("PopUp");
        var c = screen.AddComponent<PopUpController>();
        Btn("ContinueBtn", screen.transform, c.OnContinue);
        Btn("CancelBtn", screen.transform, c.OnCancel);
        return Screen(screen);
    }

    /// <summary>The result of an offline level: LEVELCOMPLETE, or LEVELFAILED (no progress, no level bonus).</summary>
    static GameObject LevelResult(string name, bool failed)
    {
        GameObject screen = Engine.Prefab(name);
        Transform t = screen.transform;
        var c = screen.AddComponent<LevelCompleteController>();
        // Both failure flags take the same value, true only for LevelFailed.
        c.isFailure = c.isLevelFail = failed;
        c.LevelBonus = Label("LevelBonus", t);
        c.helathBonus = Label("HealthBonus", t);
        c.killBonus = Label("KillBonus", t);
        c.timeBonus = Label("TimeBonus", t);
        c.TotalCoins = Label("TotalCoins", t);
        c.TotalKills = Label("TotalKills", t);
        c.coinSound = Ui<AudioSource>("CoinSound", t);
        c.killSound = Ui<AudioSource>("KillSound", t);
        // One coin object with three targets and one skull object with one target, all plain nodes
        // on the screen.
        c.coinDropObj = Node("Coin", t);
        c.coinDropTargets = new[] { Node("CoinTarget1", t), Node("CoinTarget2", t), Node("CoinTarget3", t) };
        c.skullDropObj = Node("Skull", t);
        c.skullDropTarget = Node("SkullTarget", t);
        Btn("NextBattleBtn", t, c.OnNextBattle);
        Btn("MenuBtn", t, c.OnMenu);
        Btn("LeaderboardBtn", t, c.OnShowLeaderboard);
        Btn("AchievementsBtn", t, c.OnShowAchievements);
        Btn("RateUsBtn", t, c.OnRateUs);
        return Screen(screen);
    }

    /// <summary>The result of an online (or offline bot) match: VICTORY or FAIL.</summary>
    static GameObject BattleResult(string name)
    {
        // VICTORY and FAIL share this layout; only the prefab name differs.
        GameObject screen = Engine.Prefab(name);
        Transform t = screen.transform;
        var c = screen.AddComponent<ResultScreenController>();
        c.rankLabel = Label("Rank", t);
        c.gems = Label("GemsWon", t);
        Btn("MenuBtn", t, c.OnMenu);
        Btn("BattleBtn", t, c.OnBattle);
        Btn("LeaderboardBtn", t, c.OnShowLeaderboard);
        Btn("AchievementsBtn", t, c.OnShowAchievements);
        Btn("RateUsBtn", t, c.OnRateUs);
        return Screen(screen);
    }

    static GameObject TutorialOver()
    {
        GameObject screen = Engine.Prefab("TutorialOver");
        Btn("TutorialNextBtn", screen.transform, screen.AddComponent<TutorialOverController>().OnNext);
        return Screen(screen);
    }

    /// <summary>The leaderboard panel (a prefab): "Loading..." until the scores are in, then ten rows.</summary>
    public static GameObject LeaderBoardScreen()
    {
        // A new panel is built on each call. It is called for the menu's LEADERBOARD entry and
        // again for each HUD.
        GameObject screen = Engine.Prefab("LeaderBoard");
        var c = screen.AddComponent<LeaderBoardController>();
        c.LoadingLB = Label("LoadingLB", screen.transform);
        c.LeaderBoardBody = Node("LeaderBoardBody", screen.transform);
        // LeaderBoardData sits on the body, and the ten rows are children of the body, each with
        // rank, name and score labels. Row i+1 is dataRows[i], so Row1 is index 0.
        c.LBData = c.LeaderBoardBody.AddComponent<LeaderBoardData>();
        c.LBData.dataRows = new RankData[10];
        for (int i = 0; i < 10; i++)
        {
            RankData row = Ui<RankData>("Row" + (i + 1), c.LeaderBoardBody.transform);
            row.RankNumber = Label("RankNumber", row.transform);
            row.Name = Label("Name", row.transform);
            row.Score = Label("Score", row.transform);
            c.LBData.dataRows[i] = row;
        }
        return screen;
    }

    /// <summary>The reward overlay: a shine turning behind the gems won, whose label pulses in colour.</summary>
    static GameObject RewardScreen()
    {
        GameObject screen = Engine.Prefab("RewardScreen");
        var c = screen.AddComponent<RewardScreenController>();
        // The shine turns to -360 degrees over 2 seconds and loops. The gems label tweens to
        // yellow over 0.5 s and back, again without end.
        var shine = Ui<Image>("Shine", screen.transform).gameObject.AddComponent<TransitionRotate>();
        shine.to = -360;
        shine.duration = 2;
        shine.type = TweenType.Loop;
        shine.oneTime = false;
        shine.completeAction = new UnityEvent();
        c.gemsText = Label("RewardGems", screen.transform);
        var pulse = c.gemsText.gameObject.AddComponent<TransitionColor>();
        pulse.to = Color.yellow;
        pulse.duration = 0.5f;
        pulse.type = TweenType.PingPong;
        pulse.oneTime = false;
        pulse.completeAction = new UnityEvent();
        Btn("ThanksBtn", screen.transform, c.onThanks);
        return screen;
    }

    /// <summary>The achievements of each type (in the order of AchievementType), by their Play Games ids.</summary>
    static AchievementInfo[] Achievements()
    {
        // There are eight groups, one for each AchievementType in declaration order. Each group's
        // index becomes the type by cast, so moving a group changes the type of every achievement
        // in it. The groups hold 15, 9, 2, 3, 7, 6, 4 and 6 ids, 52 in all.
        var keys = new[]
        {
            new[] { GPGSIds.achievement_maggot, GPGSIds.achievement_okay_you_can_kill, GPGSIds.achievement_zombie_killer,
                GPGSIds.achievement_zombie_hunter, GPGSIds.achievement_smalltown_killer, GPGSIds.achievement_local_killer,
                GPGSIds.achievement_killer, GPGSIds.achievement_known_killer, GPGSIds.achievement_hitman,
                GPGSIds.achievement_mafia_killer, GPGSIds.achievement_serial_killer, GPGSIds.achievement_professional_killer,
                GPGSIds.achievement_beware_of_this_killer, GPGSIds.achievement_ultimate_killer, GPGSIds.achievement_angle_of_death },
            new[] { GPGSIds.achievement_royale_smalltown_killer, GPGSIds.achievement_royale_killer, GPGSIds.achievement_royale_known_killer,
                GPGSIds.achievement_royale_hitman, GPGSIds.achievement_royale_mafia_killer, GPGSIds.achievement_royale_serial_killer,
                GPGSIds.achievement_royale_professional_killer, GPGSIds.achievement_royale_ultimate_killer, GPGSIds.achievement_royale_angle_of_death },
            new[] { GPGSIds.achievement_tutorial_completed, GPGSIds.achievement_progressive },
            new[] { GPGSIds.achievement_first_character_unlocked, GPGSIds.achievement_some_characters_unlocked, GPGSIds.achievement_major_character_collecter },
            new[] { GPGSIds.achievement_first_run, GPGSIds.achievement_runner, GPGSIds.achievement_athlete, GPGSIds.achievement_marathon_runner,
                GPGSIds.achievement_mvp_runner, GPGSIds.achievement_olympian, GPGSIds.achievement_super_olympian },
            new[] { GPGSIds.achievement_first_collection, GPGSIds.achievement_small_collector, GPGSIds.achievement_local_collector,
                GPGSIds.achievement_known_collector, GPGSIds.achievement_serial_collector, GPGSIds.achievement_professional_collector },
            new[] { GPGSIds.achievement_first_royale_play, GPGSIds.achievement_occasional_royale_player, GPGSIds.achievement_regular_royale_player,
                GPGSIds.achievement_progressive_royale },
            new[] { GPGSIds.achievement_first_royale_win, GPGSIds.achievement_small_winner, GPGSIds.achievement_local_winner,
                GPGSIds.achievement_known_winner, GPGSIds.achievement_professional_winner, GPGSIds.achievement_royale_winner }
        };
        var list = new System.Collections.Generic.List<AchievementInfo>();
        // Within a group the order of ids is kept: achievement_tutorial_completed, first in the
        // third group, becomes the first achievement of type (Kind)2.
        for (int kind = 0; kind < keys.Length; kind++)
            foreach (string key in keys[kind])
            {
                var a = ScriptableObject.CreateInstance<AchievementInfo>();
                a.achievementType = (Kind)kind;
                // The asset's name is the Play Games id, the same as its googleKey.
                a.googleKey = a.name = key;
                list.Add(a);
            }
        return list.ToArray();
    }

    // ---- helpers --------------------------------------------------------------------------------------

    /// <summary>A menu screen closes at once when the next one opens, unless its builder gives it a closing
    /// animation.</summary>
    static GameObject Screen(GameObject screen, params GameObject[] toDisable)
    {
        // The closer starts with an empty animation list, not null. It holds the objects given to
        // disable, none by default.
        var close = screen.AddComponent<DestoryWithAnimation>();
        close.animations = new TransitionMove2[0];
        close.objectsToDisable = toDisable;
        return screen;
    }

    static GameObject Node(string name, Transform parent)
    {
        // Nodes carry a RectTransform so they can sit under a canvas. SetParent with false keeps
        // the local values rather than the world position.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A button whose click calls a handler without argument.</summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        // The button is added to an Image child. A null handler adds no listener, which the
        // argument overload below and the inventory slots rely on.
        Button button = Ui<Image>(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A button whose click calls target's method with the argument set in the inspector.</summary>
    static Button Btn(string name, Transform parent, Object target, string method, object argument)
    {
        // This adds a persistent listener with a stored argument. For example, Btn("Level3Btn", t,
        // c, "SelectedLvl", 3) clicks through to SelectedLvl(3).
        Button button = Btn(name, parent, null);
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    public static EventTrigger.Entry Trigger(EventTriggerType type, Object target, string method)
    {
        // A trigger entry for one event type, whose callback reaches the target's method by name.
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddPersistentListener(target, method);
        return entry;
    }
}
