// The offline story levels and the tutorial, through the "TutorialMode" scene as the host
// builds it, driven as a player would: taps, holds, the stick, and the trigger, collision and animation
// messages that the engine would send.
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared helpers for the level tests: running harness commands, opening a story level, finding
/// objects, and reading the menu state, achievement progress and logged progression events.
/// </summary>
public abstract class BattleTest : GameTest
{
    protected static void Run(params string[] commands)
    {
        // Commands run in the given order, so a wait in the list advances game time before the
        // next command runs.
        foreach (string c in commands) Commands.Run(c);
    }

    /// <summary>Opens a story level as the menus do: the level chosen, tutorial mode on.</summary>
    protected static void Level(int level)
    {
        // Both values are set before the scene loads so that it reads them as it starts. The
        // single step then lets start-up run before anything is asserted.
        GameConstants.selectedLevel = level;
        GameConstants.isTutorialMode = true;
        Engine.LoadScene("TutorialMode");
        Engine.Step();
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a null here also covers objects that exist but
    /// are inactive.
    /// </summary>
    protected static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>
    /// A missing object makes this throw instead of returning null.
    /// </summary>
    protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    protected static MenuManager.MenuStates Menu() { return MenuManager.Instance.GetCurrentMenuState(); }

    /// <summary>The steps reported so far to the achievements of that type (each of them gets them all).</summary>
    protected static double Achieved(AchievementInfo.AchievementType type)
    {
        string[] keys = AchievementsManager.Instance.achievements.Where(a => a.achievementType == type).Select(a => a.googleKey).ToArray();
        double sum = 0;
        // Takes the highest percentCompleted among achievements of the type, or 0 when none match.
        // sum is read right after the call, so it stays 0 unless the callback runs before
        // LoadAchievements returns.
        Social.LoadAchievements(all => sum = all.Where(a => keys.Contains(a.id)).Select(a => a.percentCompleted).DefaultIfEmpty().Max());
        return sum;
    }

    protected static bool Logged(string progression)
    {
        // For example, "Missions:Mission3Start" is looked up as
        // "Progression:Start:USM:Missions:Mission3Start:0".
        return GameAnalytics.events.Contains("Progression:Start:USM:" + progression + ":0");
    }

    /// <summary>Punches the enemy down: it comes in reach, the punch is held, the hit lands with its damage.</summary>
    protected static void KnockDown(string enemy)
    {
        // The order matters: the enemy enters the punch range before the button goes down. It
        // leaves that range only after the hit and the release.
        Run("send NormalRange OnTriggerEnter " + enemy + "/Reach", "down PunchButton", "send Player(Clone) AttackHitEvent 1 100",
            "up PunchButton", "send NormalRange OnTriggerExit " + enemy + "/Reach");
    }
}

public class TutorialTests : BattleTest
{
    [Fact]
    public void TheLevelsPlayedAreOpenAndPickingOneStartsIt()
    {
        // With two levels played, level 3 is open, while level 4 and the endless entry are locked.
        PreferenceManager.setLevelsPlayed(2);
        Engine.LoadScene("Menu");
        // The short waits let the menu and the level list build before they are tapped and
        // searched.
        Run("wait 0.1", "tap PlayOfflineBtn", "wait 0.1");
        Assert.Null(Find("Level3Btn/Lock"));
        Assert.NotNull(Find("Level3Btn/Number"));
        Assert.NotNull(Find("Level4Btn/Lock"));
        Assert.NotNull(Find("InfinityLock"));

        Run("tap Level4Btn");
        // Tapping a locked level leaves the menu loaded.
        Assert.Equal("Menu", Engine.ActiveScene);
        Run("tap Level3Btn");
        Assert.Equal("TutorialMode", Engine.ActiveScene);
        Run("wait 0.1");
        Assert.Equal(3, GameConstants.selectedLevel);
        Assert.NotNull(Find("Level3/Enemy2"));
    }

    [Fact]
    public void AfterAnEndlessLevelEveryLevelIsOpenAndEndlessStartsFromTheMenu()
    {
        // With 11 levels played, every level is open and the endless button starts level 12.
        PreferenceManager.setLevelsPlayed(11);
        Engine.LoadScene("Menu");
        Run("wait 0.1", "tap PlayOfflineBtn", "wait 0.1");
        Assert.Null(Find("Level10Btn/Lock"));
        Assert.Null(Find("InfinityLock"));
        Run("tap InfiniteBtn", "wait 0.1");
        Assert.Equal("TutorialMode", Engine.ActiveScene);
        Run("wait 2");
        Assert.Equal(12, GameConstants.selectedLevel);
        Assert.NotNull(Find("MeleeEnemy(Clone)"));
    }

    [Fact]
    public void AfterReplayingAnEarlyLevelTheLoadingScreenStartsTheFirstUnplayedOne()
    {
        PreferenceManager.setLevelsPlayed(3);
        Level(1);
        // Level 1 is won, and NextBattleBtn sets the next level to 2. Within 0.1 s the loading
        // screen replaces it with 4, the first level after the three played.
        Run("wait 2", "send VictoryTrigger OnTriggerEnter Player(Clone)", "wait 1", "tap NextBattleBtn");
        Assert.Equal(2, GameConstants.selectedLevel);
        Run("wait 0.1");
        Assert.Equal(4, GameConstants.selectedLevel);
        Assert.NotNull(Find("Level4/Enemy2"));
        // By then the loading screen has removed itself.
        Assert.Null(Find("Loading(Clone)"));
    }

    [Fact]
    public void AStoryLevelPutsTheChosenCharacterAtItsStartAndHandsOverTheControlsAfterTwoSeconds()
    {
        PreferenceManager.setLevelsPlayed(5);
        // Character index 3 shows up as the material named "Stickman 4".
        PreferenceManager.SelectedCharacter = 3;
        Level(3);
        GameObject player = Find("Player(Clone)");
        Assert.True(Find("LevelController/Level3").activeSelf);
        Assert.Equal(Find("Level3/PlayerPose").transform.position, player.transform.position);
        Assert.Same(player.transform, Object.FindObjectOfType<SmoothFollow2>().target);
        Assert.Equal("Stickman 4", player.GetComponent<PlayerController>().mainMeshRederer[0].material.name);
        // Two alive here matches the level's two enemies, Enemy1 and Enemy2, which later tests
        // knock down to 1 and then 0.
        Assert.Equal(2, GameConstants.aliveCount);
        Assert.NotNull(Find("QuitButton"));
        Assert.NotNull(Find("DanceButton"));
        Assert.True(Logged("Missions:Mission3Start"));
        // Offline mode turns on only at the hand-over two seconds in, and sandbox mode stays off.
        Assert.False(GameConstants.isOffLineMode);

        Run("wait 2");
        Assert.True(GameConstants.isOffLineMode);
        Assert.False(GameConstants.sandBoxMode);
        Assert.True(player.GetComponent<PlayerInputController>().isLocal);
        // Level 3's minimum time is 27.
        Assert.Equal(27, Object.FindObjectOfType<LevelController>().MinTime);
    }

    [Fact]
    public void AnEndlessLevelSpawnsTwelveStrongerEnemiesAtMostTwoSecondsIn()
    {
        // Level 25 runs as an endless level. The alive count is 1 until its enemies spawn, and
        // within 2 s there are twelve, each with 120 health and 12 damage.
        Level(25);
        Assert.NotNull(Find("Player(Clone)"));
        Assert.Equal(1, GameConstants.aliveCount);
        Run("wait 2");
        AiController[] enemies = Object.FindObjectsOfType<AiController>().Where(a => a.isEnemy).ToArray();
        Assert.Equal(12, enemies.Length);
        Assert.Equal(12, GameConstants.aliveCount);
        Assert.All(enemies, e => Assert.Equal(120, e.botStats.health));
        Assert.All(enemies, e => Assert.Equal(12, e.botStats.damage));
    }

    [Fact]
    public void AnEndlessLevelGoesOnCountingWhenThePlayerIsShotDown()
    {
        Level(11);
        Run("wait 2.5");
        // Each round makes the gun enemy fire and lands one bullet on the player. Four rounds
        // bring the player's health to 0.
        for (int i = 0; i < 4; i++) Run("send GunEnemy(Clone) StartFiring", "send Bullet(Clone) OnCollisionEnter Player(Clone)");
        Run("wait 0.1");
        Assert.Equal(0, Find("Player(Clone)").GetComponent<JalriTec.Stats>().health);
        // No errors are logged while the endless level goes on after the player's death.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KnockingDownTheLastEnemyStopsThePlayerAndCompletesTheLevelThreeSecondsLater()
    {
        Level(3);
        Run("wait 2");
        KnockDown("Enemy1");
        // One enemy knocked down leaves one alive.
        Assert.Equal(1, GameConstants.aliveCount);
        KnockDown("Enemy2");
        // The stick is held right after the last knockdown, yet 2.5 s later the player is not
        // moving, so the level has stopped him.
        Run("stick 1 0", "wait 2.5");
        Assert.False(Find("Player(Clone)").GetComponent<Animator>().GetBool("isMove"));
        Assert.NotNull(Find("HUD"));
        Run("wait 0.6");
        // The HUD is still there at 2.5 s and gone by 3.1 s, which gives the three-second
        // completion.
        Assert.Null(Find("HUD"));
        Assert.NotNull(Find("LeaderBoard"));
        Assert.Equal(MenuManager.MenuStates.LEVELCOMPLETE, Menu());
        Assert.Equal(1, Object.FindObjectOfType<LevelController>().playerController.playerData.pRank);
        Assert.Equal(1, Achieved(AchievementInfo.AchievementType.LEVELS));
        Assert.True(Logged("Missions:Mission3Success"));
    }

    [Fact]
    public void TheResultScreenPaysTheBonusesOnceAndShowsThemAgainWhenReopened()
    {
        PlayerPrefs.SetInt("TotalCoins", 50);
        Level(3);
        Run("wait 2");
        KnockDown("Enemy1");
        KnockDown("Enemy2");
        Run("wait 3.1");
        // MinTime is read after completion and truncated to an int, the same form the time bonus
        // shows.
        int time = (int)Object.FindObjectOfType<LevelController>().MinTime;
        Run("wait 7");
        // The shown total is 100 + 100 + time, so a time of 27 gives 227. The stored total also
        // keeps the 50 set beforehand, giving 277.
        Assert.Equal(new[] { "100", "100", time.ToString(), "2", (200 + time).ToString(), "2" },
            new[] { "LevelBonus", "HealthBonus", "TimeBonus", "KillBonus", "TotalCoins", "TotalKills" }.Select(Text));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalKills"));
        Assert.Equal(250 + time, PlayerPrefs.GetInt("TotalCoins"));

        // Tapping through the rate-us popup brings the result screen back. It shows the same
        // totals, and the stored coins do not grow a second time.
        Run("tap RateUsBtn", "wait 0.1", "tap MayBeBtn", "wait 0.1");
        Assert.Equal(MenuManager.MenuStates.LEVELCOMPLETE, Menu());
        Assert.Equal((200 + time).ToString(), Text("TotalCoins"));
        Assert.Equal(250 + time, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerScore"));
    }

    [Fact]
    public void WinningTheFifthLevelOpensOnlinePlayAndLeadsToCharacterSelection()
    {
        PreferenceManager.setLevelsPlayed(4);
        Level(5);
        Run("wait 2");
        foreach (string enemy in new[] { "Enemy1", "Enemy2", "Enemy3" }) KnockDown(enemy);
        Run("wait 4", "tap NextBattleBtn", "wait 0.1");
        // Winning level 5 with four levels played records five, turns on online play and selects
        // level 6.
        Assert.Equal(5, PreferenceManager.getLevelsPlayed());
        Assert.Equal(1, PreferenceManager.getIsOnlineMode());
        Assert.Equal(6, GameConstants.selectedLevel);
        Assert.Equal(MenuManager.MenuStates.CHARACTERSELECTION, Menu());
        Assert.Null(Find("LeaderBoard"));
    }

    [Fact]
    public void TheMovementLessonShowsItsPromptAndTriggerUntilItIsDone()
    {
        Level(1);
        // On a first run, the movement lesson shows its prompt, its hand and its trigger.
        Assert.Equal("Use joystick to move forward", Text("TutorialText"));
        Assert.NotNull(Find("MoveForwardHand"));
        Assert.NotNull(Find("Level1/MoveTrigger"));

        // Once the lesson is marked done, reopening level 1 shows neither the prompt nor the
        // trigger.
        PreferenceManager.setMovementTutorial();
        Level(1);
        Assert.Null(Find("TutorialText"));
        Assert.Null(Find("Level1/MoveTrigger"));
    }

    [Fact]
    public void ReachingTheTurnShowsTheSwipeHintThenMarksTheMovementLessonDone()
    {
        Level(1);
        // The stick is pushed forward and 2 s pass for the controls to be handed over before the
        // turn trigger is entered.
        Run("stick 0 1", "wait 2", "send MoveTrigger OnTriggerEnter Player(Clone)");
        Assert.NotNull(Find("SwipeHand"));
        Assert.Null(Find("MoveForwardHand"));
        Assert.Equal("Rotate joystick left and move towards escape point", Text("TutorialText"));
        // Six seconds later the hint and the panel are gone and the lesson is stored as done.
        Run("wait 6");
        Assert.Null(Find("SwipeHand"));
        Assert.Null(Find("TutorialPanel"));
        Assert.Equal(1, PreferenceManager.getMovementTutorial());
        Assert.Equal(400, GameConstants.movementTutorial);
    }

    [Fact]
    public void TheEscapePointEndsTheFirstLevel()
    {
        Level(1);
        Run("wait 2", "send VictoryTrigger OnTriggerEnter Player(Clone)");
        // Reaching the escape point removes the player and the play controls and opens the
        // level-complete screen.
        Assert.Null(Find("Player(Clone)"));
        Assert.Null(Find("Joystick"));
        Assert.Null(Find("MiniMap"));
        Assert.Null(Find("HUD"));
        Assert.NotNull(Find("LeaderBoard"));
        Assert.Equal(MenuManager.MenuStates.LEVELCOMPLETE, Menu());
        Assert.Equal(1, Achieved(AchievementInfo.AchievementType.LEVELS));
        Assert.True(Logged("Missions:Mission1Success"));
    }

    [Fact]
    public void ThePunchLessonPromptsAtEachEnemyAndIsDoneTwoSecondsAfterTheLast()
    {
        Level(2);
        Assert.Equal("Tap punch button to knock down enemy", Text("TutorialText"));
        Assert.NotNull(Find("PunchButton"));
        // The second punch trigger stays hidden until the first one is reached.
        Assert.Null(Find("PunchTrigger2"));
        Run("wait 2", "send PunchTrigger1 OnTriggerEnter Player(Clone)");
        Assert.NotNull(Find("PunchTrigger2"));
        KnockDown("Enemy1");
        // The prompt hides after the first knockdown and comes back at the second trigger.
        Assert.Null(Find("TutorialPanel"));

        Run("send PunchTrigger2 OnTriggerEnter Player(Clone)");
        Assert.Null(Find("PunchTrigger1"));
        Assert.NotNull(Find("TutorialPanel"));
        KnockDown("Enemy2");
        // The lesson is stored as done between 1.9 and 2.1 s after the last knockdown.
        Run("wait 1.9");
        Assert.Equal(0, PreferenceManager.getPunchTutorial());
        Run("wait 0.2");
        Assert.Equal(1, PreferenceManager.getPunchTutorial());
    }

    [Fact]
    public void AfterTheGunIsPickedUpShootingBothEnemiesEndsTheShootingLesson()
    {
        Level(4);
        Assert.Equal("Pick up gun", Text("TutorialText"));
        Assert.Null(Find("InventoryPanel"));
        // Tapping the pick-up button changes the prompt and shows the gun to walk to.
        Run("tap PickGunBtn");
        Assert.Equal("Pick up the gun", Text("TutorialText"));
        Assert.NotNull(Find("Gun"));
        Run("wait 2", "send Gun OnTriggerEnter Player(Clone)", "wait 0.1");
        Assert.Equal("Target is locked tap fire to shoot", Text("TutorialText"));
        Assert.NotNull(Find("InventoryPanel"));

        // Fire is held for the whole volley, and the gunTaken message is sent the way the
        // animation would send it.
        Run("down FireButton", "send Player(Clone) gunTaken");
        // Four bullets per enemy, 0.1 s apart, knock both enemies down.
        foreach (string enemy in new[] { "Enemy1", "Enemy2" })
            for (int shot = 0; shot < 4; shot++)
                Run("wait 0.1", "send Bullet(Clone) OnCollisionEnter " + enemy);
        Run("up FireButton");
        Assert.Equal(0, GameConstants.aliveCount);
        Run("wait 0.9");
        // The lesson is stored as done between 0.9 and 1.1 s after the last bullet, together with
        // the level's end screen.
        Assert.Equal(0, PreferenceManager.getShootingTutorial());
        Run("wait 0.2");
        Assert.Equal(1, PreferenceManager.getShootingTutorial());
        Assert.Null(Find("TutorialCanvas"));
        Assert.Null(Find("HUD"));
        Assert.Equal(MenuManager.MenuStates.LEVELCOMPLETE, Menu());
    }

    [Fact]
    public void EachLevelShowsTheButtonsLearntSoFarAndPulsesTheNewOnes()
    {
        Level(3);
        // Level 3 pulses the Jump and Dive buttons in red as new ones. It keeps Punch without the
        // pulse and has no Block button.
        foreach (string name in new[] { "JumpButton", "DiveButton" })
        {
            Assert.True(Find(name).GetComponent<TransitionScale>().enabled);
            Assert.Equal(Color.red, Find(name).GetComponent<Image>().color);
        }
        Assert.False(Find("PunchButton").GetComponent<TransitionScale>().enabled);
        Assert.Null(Find("BlockButton"));
        Assert.Equal("Use Jump and Dive button to dodge enemy", Text("ButtonHintText"));

        // Level 4 shows neither Punch nor Jump, and Fire pulses only after the gun is picked up.
        Level(4);
        Assert.Null(Find("PunchButton"));
        Assert.Null(Find("JumpButton"));
        Run("wait 2", "send Gun OnTriggerEnter Player(Clone)", "wait 1.5");
        Assert.True(Find("FireButton").GetComponent<TransitionScale>().enabled);
        Assert.Equal(Color.red, Find("FireButton").GetComponent<Image>().color);
    }

    [Fact]
    public void TheTutorialOverScreenShowsAnAdThenTheLoadingScreen()
    {
        PreferenceManager.setLevelsPlayed(3);
        Level(2);
        MenuManager.Instance.LoadMenu(MenuManager.MenuStates.TUTORIALOVER);
        // Tapping next logs its progression event. The screen stays for about two seconds, then
        // the loading screen starts level 4, the first level after the three played.
        Run("wait 0.1", "tap TutorialNextBtn");
        Assert.Contains("Progression:Start:USM:Start:Tutorial1Next:0", GameAnalytics.events);
        Run("wait 1.9");
        Assert.Equal(MenuManager.MenuStates.TUTORIALOVER, Menu());
        Run("wait 0.2");
        Assert.Equal(4, GameConstants.selectedLevel);
        Assert.NotNull(Find("Level4/Gun"));
    }

    [Fact]
    public void LeavingALevelFromThePauseMenuGoesToCharacterSelection()
    {
        PreferenceManager.setLevelsPlayed(5);
        Level(6);
        Run("wait 2", "tap QuitButton", "wait 1");
        // Precision 3 compares the pop-up's x rounded to three decimals, so it must have slid in
        // to 0 within the second.
        Assert.Equal(0, Find("PopUp").transform.localPosition.x, 3);
        // Continue leaves the level for character selection and removes the level, the HUD and the
        // minimap.
        Run("tap ContinueButton", "wait 0.1");
        Assert.Null(Find("Level6"));
        Assert.Null(Find("HUD"));
        Assert.Null(Find("MiniMap"));
        Assert.Equal(MenuManager.MenuStates.CHARACTERSELECTION, Menu());
    }
}
