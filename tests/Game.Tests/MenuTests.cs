/*
 * Drives the Menu scene as a player would: opening it, tapping named buttons, loading menu states
 * directly and reading back which menu prefabs are open, their texts and the logged analytics
 * events. Scenes the menu loads are registered empty, so a load changes the active scene without
 * building anything. The facts cover screen stacking and back, gems and unlocks, level and
 * tutorial starts, the paid online match, the pop-ups and result screen, the error screen's
 * cancel, and the managers that persist across scene loads.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Opens the Menu scene as the splash does and drives it as a player taps.</summary>
public abstract class MenuTest : GameTest
{
    /// <summary>
    /// The menu's singleton instance, read at the time of each call.
    /// </summary>
    protected static MenuManager Manager { get { return SingeltonBase<MenuManager>.Instance; } }

    protected static void Open()
    {
        // Every Open loads the scene again and gives it 0.1 s to start.
        Engine.LoadScene("Menu");
        Commands.Wait(0.1f);
    }

    /// <summary>Taps, then gives the screen it opens a few frames to start.</summary>
    protected static void Tap(string name)
    {
        // Tap must report the button as tapped. A missing or blocked button therefore fails here,
        // not at a later check.
        Assert.Equal("tapped " + name, Commands.Tap(name));
        Commands.Wait(0.1f);
    }

    protected static void Load(MenuManager.MenuStates state)
    {
        // Load goes straight to a state through the manager, with no button tapped.
        Manager.LoadMenu(state);
        Commands.Wait(0.1f);
    }

    /// <summary>
    /// Open menus are compared by prefab name, without the "(Clone)" suffix.
    /// </summary>
    protected static string[] Menus() { return Scenes.OpenMenus().Select(m => m.name.Replace("(Clone)", "")).ToArray(); }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Counts only events that match the given string exactly.
    /// </summary>
    protected static int Logged(string e) { return GameAnalytics.events.Count(x => x == e); }
    /// <summary>
    /// The empty builder lets a fact check that a scene was loaded without running its content.
    /// </summary>
    protected static void Scene(string name) { Engine.RegisterScene(name, () => { }); }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void EachScreenOpensOverTheLastAndBackReopensTheOneBelow()
    {
        // The menu opens on CharacterSelection, and Back there keeps it.
        Open();
        Assert.Equal(new[] { "CharacterSelection" }, Menus());
        Tap("BackBtn");
        Assert.Equal(new[] { "CharacterSelection" }, Menus());
        Tap("BattleBtn");
        Assert.Equal(new[] { "ModeSelection" }, Menus());
        // Loading MODE while it is already open keeps the same object rather than stacking a
        // second one.
        GameObject mode = Scenes.OpenMenus().Single();
        Load(MenuManager.MenuStates.MODE);
        Assert.Equal(mode, Scenes.OpenMenus().Single());
        Tap("ModeOfflineBtn");
        Assert.Equal(new[] { "LevelSelection" }, Menus());
        // Back from level selection reopens mode selection and sets the state back to MODE.
        Tap("LevelBackBtn");
        Assert.Equal(new[] { "ModeSelection" }, Menus());
        Assert.Equal(MenuManager.MenuStates.MODE, Manager.GetCurrentMenuState());
    }

    [Fact]
    public void FirstRunGivesFiveHundredGemsAndALaterStartKeepsTheCount()
    {
        Open();
        // The first open writes 500 gems and the firstTime flag.
        Assert.Equal(500, PlayerPrefs.GetInt("TotalGems"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstTime"));
        Assert.Equal("500", Text("Gems"));

        // On a later open the stored count is shown, not reset to 500.
        PlayerPrefs.SetInt("TotalGems", 20);
        Open();
        Assert.Equal("20", Text("Gems"));
    }

    [Fact]
    public void PickingALevelStopsTheMusicAndOnlyAnOpenLevelLoads()
    {
        Scene("TutorialMode");
        // With one level played, level 3 stays shut: the music is muted but the scene stays Menu.
        PlayerPrefs.SetInt("LevelsPlayed", 1);
        Open();
        Tap("PlayOfflineBtn");
        Tap("Level3Btn");
        Assert.True(Manager.BgSound.mute);
        Assert.Equal("Menu", Engine.ActiveScene);

        // The music is resumed first so that the next mute check proves the level 2 tap muted it.
        Manager.ResumeBgSound();
        Tap("Level2Btn");
        Assert.True(Manager.BgSound.mute);
        // Level 2 loads the tutorial scene and is stored as the selected level.
        Assert.Equal("TutorialMode", Engine.ActiveScene);
        Assert.Equal(2, GameConstants.selectedLevel);
    }

    [Fact]
    public void MainMenuPlayGoesToTheTutorialUntilFiveLevelsArePlayed()
    {
        Scene("TutorialMode");
        Open();
        Load(MenuManager.MenuStates.MAINMENU);
        // Before five levels are played, Play starts tutorial level 1 and logs one MainMenuPlay
        // progression event.
        Tap("PlayBtn");
        Assert.Equal("TutorialMode", Engine.ActiveScene);
        Assert.True(GameConstants.isTutorialMode);
        Assert.Equal(1, GameConstants.selectedLevel);
        Assert.Equal(1, Logged("Progression:Start:USM:Start:MainMenuPlay:0"));

        // At five levels played, Play opens character selection and clears the tutorial flag.
        PlayerPrefs.SetInt("LevelsPlayed", 5);
        Load(MenuManager.MenuStates.MAINMENU);
        Tap("PlayBtn");
        Assert.Equal(new[] { "CharacterSelection" }, Menus());
        Assert.False(GameConstants.isTutorialMode);
    }

    [Fact]
    public void RateUsOpensTheStorePageAndEveryAnswerGoesBack()
    {
        Open();
        Tap("RateUsBtn");
        Assert.Equal(new[] { "RateUs" }, Menus());
        Tap("YesBtn");
        // Yes opens the store page for the app's identifier. Half a second later the menu is back
        // on character selection, and DontShow returns there too.
        Assert.Equal("market://details?id=" + Application.identifier, Application.openedURL);
        Commands.Wait(0.5f);
        Assert.Equal(new[] { "CharacterSelection" }, Menus());
        Tap("RateUsBtn");
        Tap("DontShowBtn");
        Commands.Wait(0.5f);
        Assert.Equal(new[] { "CharacterSelection" }, Menus());
    }

    [Fact]
    public void KillsUnlockTheirCharactersAndTheScreenOpensOnTheSelection()
    {
        // 25 kills unlock characters 1 and 2 but not 3. The stored choice of 2 opens selected.
        PlayerPrefs.SetInt("TotalKills", 25);
        PlayerPrefs.SetInt("SelectedCharacter", 2);
        Open();
        Assert.True(PreferenceManager.IsCharacterUnlocked(1));
        Assert.True(PreferenceManager.IsCharacterUnlocked(2));
        Assert.False(PreferenceManager.IsCharacterUnlocked(3));
        Assert.False(Shown("UnlockedByKillsPanel"));
        Assert.Equal("Selected", GameObject.Find("SelectBtn").GetComponent<Image>().sprite.name);
        Assert.Equal("25", Text("Kills"));
        Assert.Equal("500", Text("Gems"));
        Commands.Wait(1);
        // One second in, the character strip has slid to x = -6.
        Assert.Equal(new Vector3(-6, 0, 0), GameObject.Find("Players").transform.localPosition);
    }

    [Fact]
    public void ButtonsAndSwipesBrowseTheCharacters()
    {
        Open();
        Tap("NextBtn");
        // The next character is locked and shows its unlock at 10 kills. Two Previous taps return
        // to an unlocked one.
        Assert.Equal("10", Text("UnlockAtKills"));
        Tap("PreviousBtn");
        Tap("PreviousBtn");
        Assert.False(Shown("UnlockedByKillsPanel"));

        // A drag without the pointer held down does not move to the next character.
        Commands.Drag("PlayerTouch", 30, 0);
        Assert.False(Shown("UnlockedByIAPPanel"));
        Commands.Pointer("PlayerTouch", true);
        // With the pointer held, a drag reaches the bought character at 1.99 with DAMAGEBONUS.
        Commands.Drag("PlayerTouch", 30, 0);
        Assert.Equal("1.99", Text("IapPrice"));
        Assert.Equal("DAMAGEBONUS", Text("SpecialAbility"));
        // A drag straight after is ignored. After 0.6 s the next drag moves on to HEALTHBONUS.
        Commands.Drag("PlayerTouch", 30, 0);
        Assert.Equal("DAMAGEBONUS", Text("SpecialAbility"));
        Commands.Wait(0.6f);
        Commands.Drag("PlayerTouch", 30, 0);
        Assert.Equal("HEALTHBONUS", Text("SpecialAbility"));
    }

    [Fact]
    public void OnlyAnUnlockedCharacterCanBeSelected()
    {
        // Ten kills unlock character 1. Selecting it stores it and puts its texture on the main
        // player material.
        PlayerPrefs.SetInt("TotalKills", 10);
        Open();
        Tap("NextBtn");
        Tap("SelectBtn");
        Assert.Equal(1, PreferenceManager.SelectedCharacter);
        Assert.Equal("Selected", GameObject.Find("SelectBtn").GetComponent<Image>().sprite.name);
        Assert.Equal(CharacterInfoManager.Instance.characters[1].texture,
            Object.FindObjectOfType<CharacterSelectionController>().MainPlayerMaterial.mainTexture);

        // The next character is locked, so the select button is hidden and the choice stays 1.
        Tap("NextBtn");
        Assert.False(Shown("SelectBtn"));
        Assert.Equal(1, PreferenceManager.SelectedCharacter);
    }

    [Fact]
    public void AnOnlineMatchCostsAHundredGemsThenLoadsPhoton()
    {
        Scene("Photon");
        PreferenceManager.setIsOnlineMode();
        Open();
        // The online match takes 100 of the 500 gems and mutes the music.
        Tap("PlayOnlineBtn");
        Assert.Equal(400, PreferenceManager.getGems());
        Assert.True(Manager.BgSound.mute);
        // The Photon scene has not loaded at 1.5 s but has at 2 s.
        Commands.Wait(1.5f);
        Assert.Equal("Menu", Engine.ActiveScene);
        Commands.Wait(0.5f);
        Assert.Equal("Photon", Engine.ActiveScene);
    }

    [Fact]
    public void WithoutOnlineModeOrGemsTheMatchDoesNotStart()
    {
        Scene("Photon");
        Open();
        // Without online mode, a message shows and is gone within two seconds.
        Tap("PlayOnlineBtn");
        Assert.True(Shown("OnlineBtnText"));
        Commands.Wait(2);
        Assert.False(Shown("OnlineBtnText"));

        PreferenceManager.setIsOnlineMode();
        // With online mode but only 50 gems, the gems screen opens and the online button is
        // disabled. It is enabled again on Back.
        PreferenceManager.setGems(50);
        Tap("PlayOnlineBtn");
        Assert.True(Shown("GemsScreen"));
        Assert.False(GameObject.Find("PlayOnlineBtn").GetComponent<Button>().interactable);
        Tap("GemsBackBtn");
        Assert.True(GameObject.Find("PlayOnlineBtn").GetComponent<Button>().interactable);
        Commands.Wait(2);
        // No gems are taken and no scene is loaded.
        Assert.Equal(50, PreferenceManager.getGems());
        Assert.Equal("Menu", Engine.ActiveScene);
    }

    [Fact]
    public void AFirstOfflineGameStartsTheFirstTutorialLevel()
    {
        Scene("TutorialMode");
        Open();
        // With no levels played, offline play goes straight to tutorial level 1 with the music
        // muted.
        Tap("PlayOfflineBtn");
        Assert.Equal("TutorialMode", Engine.ActiveScene);
        Assert.Equal(1, GameConstants.selectedLevel);
        Assert.True(GameConstants.isTutorialMode);
        Assert.True(Manager.BgSound.mute);
    }

    [Fact]
    public void TheGemsPanelSlidesInAndOutBattleOpensModeSelectionAndBackGoesBack()
    {
        Open();
        Tap("GemsBtn");
        Commands.Wait(1);
        // The gems screen slides to y = 0 within a second and back down to -1227 on Back. Back
        // logs one cancel event.
        Assert.Equal(0, GameObject.Find("GemsScreen").transform.localPosition.y);
        Assert.Equal("500", Text("GemsCount"));
        Tap("GemsBackBtn");
        Commands.Wait(1);
        Assert.Equal(-1227, GameObject.Find("GemsScreen").transform.localPosition.y);
        Assert.Equal(1, Logged("Design:GetGems:Cancel"));

        Tap("BattleBtn");
        // The mode screen shows the 500 gems and no coins.
        Assert.Equal("500", Text("ModeGems"));
        Assert.Equal("0", Text("ModeCoins"));

        // With five levels played, Play opens character selection, and Back from there returns to
        // the main menu.
        PlayerPrefs.SetInt("LevelsPlayed", 5);
        Load(MenuManager.MenuStates.MAINMENU);
        Tap("PlayBtn");
        Tap("BackBtn");
        Assert.Equal(new[] { "MainMenu" }, Menus());
    }

    [Fact]
    public void CancelOnThePopUpSlidesItAwayAndStopsTheMusic()
    {
        Open();
        Load(MenuManager.MenuStates.MAINMENU);
        Tap("PopUpBtn");
        Tap("CancelBtn");
        // Cancel mutes the music at once and slides the pop-up out to x = -2068 within a second.
        Assert.True(Manager.BgSound.mute);
        Commands.Wait(1);
        Assert.Equal(-2068, GameObject.Find("PopUp(Clone)").transform.localPosition.x);
    }

    [Fact]
    public void ContinueOnThePopUpBringsTheMusicBackThreeSecondsLater()
    {
        Open();
        // The music is stopped first, so that its return can be timed from the Continue tap.
        Manager.stopBgSound();
        Load(MenuManager.MenuStates.POPUP);
        Tap("ContinueBtn");
        // Tap's own 0.1 s wait comes first, so the checks fall at 2.8 s, still muted, and at 3.0
        // s, playing again.
        Commands.Wait(2.7f);
        Assert.True(Manager.BgSound.mute);
        Commands.Wait(0.2f);
        Assert.False(Manager.BgSound.mute);
    }

    [Fact]
    public void AnOfflineVictoryOpensTheResultScreen()
    {
        // Offline mode makes the victory state open the result screen. It shows rank 0 and logs
        // one MatchOver event.
        GameConstants.isOffLineMode = true;
        Open();
        Load(MenuManager.MenuStates.VICTORY);
        Assert.Equal(new[] { "Victory" }, Menus());
        Assert.Equal("0", Text("Rank"));
        Assert.Equal(1, Logged("Progression:Start:USM:Start:MatchOver:0"));
    }

    [Fact]
    public void MenuOnTheResultScreenReloadsTheMenuScene()
    {
        GameConstants.isOffLineMode = true;
        Open();
        Load(MenuManager.MenuStates.VICTORY);
        // Menu on the result screen reloads the Menu scene on character selection.
        Tap("MenuBtn");
        Assert.Equal("Menu", Engine.ActiveScene);
        Assert.Equal(new[] { "CharacterSelection" }, Menus());

        Load(MenuManager.MenuStates.MAINMENU);
        // No empty Photon scene is registered in this fact, so the load relies on the host's
        // registered builders. After three seconds the connection is up.
        Tap("OnlineStartBtn");
        Assert.Equal("Photon", Engine.ActiveScene);
        Commands.Wait(3);
        Assert.True(PhotonNetwork.connected);
        // Back from the Photon screen disconnects and returns to Menu.
        Tap("TextBackBtn");
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Menu", Engine.ActiveScene);
    }

    [Fact]
    public void TheErrorScreenRunsItsCancelOnce()
    {
        var screen = new GameObject("ErrorScreen").AddComponent<ErrorScreenHandler>();
        TextMesh text = screen.gameObject.AddComponent<TextMesh>();
        // The text field is non-public, so it is set through reflection.
        typeof(ErrorScreenHandler).GetField("errorTxt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(screen, text);
        int cancelled = 0;
        screen.ShowErrorScreen("No connection", () => { }, () => cancelled++);
        Assert.Equal("No connection", text.text);
        // Cancel is pressed twice, but the cancel callback must run only once.
        screen.CancelButtonPressed();
        screen.CancelButtonPressed();
        Assert.Equal(1, cancelled);
    }

    [Fact]
    public void TheManagersOfTheFirstSceneAreKeptAcrossScenes()
    {
        Scene("Photon");
        Open();
        MenuManager first = Manager;
        // The scene is loaded through SceneManager directly, not through the menu.
        SceneManager.LoadScene("Photon");
        Commands.Wait(0.1f);
        Assert.Equal("Photon", Engine.ActiveScene);
        // The first MenuManager survives into Photon, along with the character list of 15 and a
        // TapdaqManager.
        Assert.Equal(first, Object.FindObjectOfType<MenuManager>());
        Assert.Equal(15, CharacterInfoManager.Instance.characters.Length);
        Assert.NotNull(Object.FindObjectOfType<TapdaqManager>());

        // Reopening Menu leaves only the first MenuManager and a single LeaderBoardManager.
        Open();
        Assert.Equal(first, Object.FindObjectsOfType<MenuManager>().Single());
        Assert.Single(Object.FindObjectsOfType<LeaderBoardManager>());
    }
}
