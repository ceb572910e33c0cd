/*
 * Drives the menu's store, ad, billing, leaderboard, achievement and analytics paths through
 * inherited helpers such as Open, Tap, Text, Menus, Shown and Logged. The tests check gem
 * balances, unlocks, logged events and what the billing handler prints. Log captures console
 * output around one action so a test can match the handler's messages for just that span. Several
 * tests let game time pass before an ad counts as loaded. The paid-purchase test instead steps the
 * engine in real time until a screen is destroyed.
 */
using System;

using System.IO;
using System.Linq;
using System.Threading;
using Prime31;
using Tapdaq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : MenuTest
{
    /// <summary>
    /// Captures whatever reaches Console.Out while run executes, with Unity's logger switched on
    /// only for that span. The finally block turns the logger off and puts back the previous writer
    /// even if run throws, so output from other steps never mixes into the result.
    /// </summary>
    static string Log(Action run)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        Debug.unityLogger.logEnabled = true;
        try { run(); }
        finally
        {
            Debug.unityLogger.logEnabled = false;
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void TheRewardScreenShowsTheVideosGemsUntilThanks()
    {
        Open();
        Tap("GemsBtn");
        Tap("WatchAdBtn");
        Tap("WatchAdBtn");
        Assert.Equal("+100", Text("RewardGems"));
        Assert.Equal(0, PlayerPrefs.GetInt("WatchAdd"));
        Tap("ThanksBtn");
        Assert.DoesNotContain("RewardScreen", Menus());
    }

    [Fact]
    public void BillingStartsOnceAndRestoresThePurchasesItOwns()
    {
        // Passing Open itself as the action means only the first menu opening is captured.
        string start = Log(Open);
        Assert.Contains("InAppHandler: billingSupportedEvent", start);
        Assert.Contains("queryInventorySucceededEvent. total purchases: 0", start);

        // The handler kept across scenes is the only one: the menu opened again builds no other.
        Assert.DoesNotContain("InAppHandler", Log(Open));
    }

    [Fact]
    public void APaidGemPurchaseIsRefusedByTheServerAndGrantsNothing()
    {
        Open();
        Tap("GemsBtn");
        GoogleIAB.answerPaid = true;
        Manager.LoadIAPScreen();
        // The screen is looked up before the buy tap so that the loop below waits for this very
        // instance to be destroyed.
        GameObject waiting = GameObject.Find("IapScreen(Clone)");
        Tap("BuyGemsBtn");
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Real time bounds the wait: the engine is stepped with 5 ms sleeps in between for up to
        // 10 000 ms, and the loop stops early once the screen is gone.
        while (waiting != null && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Step();
            Thread.Sleep(5);
        }
        // Unity's == reports a destroyed object as null while the C# reference is still set, so
        // Assert.Null would not see the destruction.
        Assert.True(waiting == null);
        // The balance stays at the 500 the other store tests start from, no success event is
        // logged and no reward screen opens.
        Assert.Equal(500, PreferenceManager.getGems());
        Assert.Equal(0, Logged("Design:GetGems:IAP:Success"));
        Assert.DoesNotContain("RewardScreen", Menus());
    }

    [Fact]
    public void AnUnpaidCharacterPurchaseLeavesItLocked()
    {
        Open();
        // The pointer is held on PlayerTouch and dragged 30 units before the unlock button is
        // tapped. The events checked below carry Stickman13, while the unlock check uses index 14.
        Commands.Pointer("PlayerTouch", true);
        Commands.Drag("PlayerTouch", 30, 0);
        Tap("UnlockCharBtn");
        Assert.Equal(1, Logged("Design:ChacaterSelection:Stickman13:IAP:Clicked"));
        Assert.Equal(1, Logged("Design:ChacaterSelection:Stickman13:IAP:Failed"));
        Assert.False(PreferenceManager.IsCharacterUnlocked(14));
        Assert.True(Shown("UnlockedByIAPPanel"));
    }

    [Fact]
    public void EachUnpaidGemPurchaseFailsOnceAlsoInAMenuOpenedAgain()
    {
        Open();
        // If opening the menu again added a second handler, a failed purchase would print twice.
        // The line count below checks that it prints once.
        Open();
        Tap("GemsBtn");
        // The captured log is split into lines, and exactly one of them may contain
        // purchaseFailedEvent.
        Assert.Single(Log(() => Tap("BuyGemsBtn")).Split('\n'), line => line.Contains("purchaseFailedEvent"));
        Tap("BuyGemsBtn");
        // Two taps give two failed events, and neither changes the gems or the GemsIAP count.
        Assert.Equal(2, Logged("Design:GetGems:IAP:Failed"));
        Assert.Equal(500, PreferenceManager.getGems());
        Assert.Equal(0, PlayerPrefs.GetInt("GemsIAP"));
    }

    [Fact]
    public void AWatchedVideoUnlocksAndSelectsTheCharacterOnceAnAdIsLoaded()
    {
        Open();
        Tap("NextBtn");
        Tap("UnlockByVideoBtn");
        // Before any ad has loaded, the tap only shows "Ad not Available" and unlocks nothing.
        // After one second of game time the text is cleared and the next tap unlocks.
        Assert.Equal("Ad not Available", Text("AdBtnText"));
        Assert.False(PreferenceManager.IsCharacterUnlocked(1));
        Commands.Wait(1);
        Assert.Equal("", Text("AdBtnText"));

        Tap("UnlockByVideoBtn");
        Assert.True(PreferenceManager.IsCharacterUnlocked(1));
        // Unlocking by video also selects the character, and the kills-unlock panel stays hidden.
        Assert.Equal(1, PreferenceManager.SelectedCharacter);
        Assert.False(Shown("UnlockedByKillsPanel"));
    }

    [Fact]
    public void AWatchedVideoGivesAHundredGemsOnceAnAdIsLoaded()
    {
        Open();
        Tap("GemsBtn");
        Tap("WatchAdBtn");
        Assert.Equal("Ad not Available", Text("AdBtnText"));
        Commands.Wait(1);
        Assert.Equal("", Text("AdBtnText"));
        Assert.Equal(500, PreferenceManager.getGems());

        Tap("WatchAdBtn");
        // One video adds 100: 500 becomes 600 in both the stored balance and the Gems label.
        Assert.Equal(600, PreferenceManager.getGems());
        Assert.Equal("600", Text("Gems"));
        Assert.Contains("RewardScreen", Menus());
        Commands.Wait(1);
        // One second after the reward, the gems panel is expected to sit at this y.
        Assert.Equal(-1227, GameObject.Find("GemsScreen").transform.localPosition.y);
    }

    [Fact]
    public void OnTheModeScreenAVideoGivesAHundredGemsAndThePanelSlidesOut()
    {
        Open();
        // Starting from 50 makes the reward show as 50 + 100 = 150.
        PreferenceManager.setGems(50);
        Tap("BattleBtn");
        Tap("ModePlayBtn");
        Tap("WatchAdBtn");
        Tap("WatchAdBtn");
        Assert.Equal(150, PreferenceManager.getGems());
        Assert.Equal("+100", Text("RewardGems"));
        Commands.Wait(1);
        Assert.Equal(-1227, GameObject.Find("GemsScreen").transform.localPosition.y);
    }

    [Fact]
    public void TheBattlesInterstitialShowsShortlyAfterTheResultScreen()
    {
        GameConstants.isOffLineMode = true;
        Open();
        SingeltonBase<Admanager>.Instance.loadAd();
        Load(MenuManager.MenuStates.VICTORY);
        // The interstitial is ready 0.6 s after the victory screen loads and is no longer ready
        // 0.2 s later. The test therefore expects it shown between 0.6 and 0.8 s.
        Commands.Wait(0.6f);
        Assert.True(AdManager.IsReady(TDAdType.Interstitial, "Interstitial"));
        Commands.Wait(0.2f);
        Assert.False(AdManager.IsReady(TDAdType.Interstitial, "Interstitial"));
    }

    [Fact]
    public void TheDemosRewardedVideoPaysOnlyOnceLoadedAndItsLevelAdsReachTheGamesPlacements()
    {
        Commands.Run("load TapdaqDemo");
        Tap("ShowRewardedVideoBtn");
        // Showing before loading pays nothing. After a load, one show pays 100 and uses up the
        // loaded video.
        Assert.Equal("", Text("RewardText"));
        Tap("LoadRewardedVideoBtn");
        Tap("ShowRewardedVideoBtn");
        Assert.Equal("Reward:==100", Text("RewardText"));
        Assert.False(AdManager.IsReady(TDAdType.RewardedVideo, "Rewarded"));
        // Both LoadAdBtn taps are captured, and "battle 2" must appear somewhere in their output
        // before the interstitial counts as ready.
        Assert.Contains("battle 2", Log(() => { Tap("LoadAdBtn"); Tap("LoadAdBtn"); }));
        Assert.True(AdManager.IsReady(TDAdType.Interstitial, "Interstitial"));
        Tap("ShowAdBtn");
        Assert.False(AdManager.IsReady(TDAdType.Interstitial, "Interstitial"));
    }

    [Fact]
    public void TheLeaderboardFillsThePlayersRowWithHisBestScore()
    {
        Open();
        SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(5000);
        // 5000 is reported before 40, and the row still shows 5000, so the lower later score does
        // not replace the best one.
        SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(40);
        Load(MenuManager.MenuStates.LEADERBOARD);
        Commands.Wait(1);
        RankData first = GameObject.Find("Row1").GetComponent<RankData>();
        Assert.Equal("1.", first.RankNumber.text);
        Assert.Equal("LocalPlayer", first.Name.text);
        Assert.Equal("5000", first.Score.text);
        // Each 0–255 component is divided by 255: 120 becomes about 0.47 and alpha 255 becomes 1.
        // Color equality here compares components exactly.
        Assert.Equal(new Color(0, 120, 47, 255) / 255, first.Name.color);
        // Only the player's own row is filled, and the second row's name stays empty.
        Assert.Equal("", GameObject.Find("Row2").GetComponent<RankData>().Name.text);
    }

    [Fact]
    public void AnAchievementTypeAddsStepsToEachOfItsAchievements()
    {
        Open();
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, 30);
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, 30);
        UnityEngine.SocialPlatforms.IAchievement[] reached = null;
        Social.LoadAchievements(a => reached = a);
        // reached is read right after LoadAchievements, so the callback must have run before the
        // call returns. Two increments of 30 leave all seven loaded achievements at 60.
        Assert.Equal(7, reached.Length);
        Assert.All(reached, a => Assert.Equal(60, a.percentCompleted));
        Assert.Contains(reached, a => a.id == GPGSIds.achievement_marathon_runner);
    }

    [Fact]
    public void AnalyticsLogsEachUnlockOnceAndTheMenuSteps()
    {
        // TotalKills is set before Open so the menu starts with 10 kills. The unlock event must be
        // logged only once, even after the rate-us popup is tapped through.
        PlayerPrefs.SetInt("TotalKills", 10);
        Open();
        Tap("RateUsBtn");
        Tap("MayBeBtn");
        Assert.Equal(1, Logged("Design:ChacaterSelection:Stickman2:UnlockedByKills"));
        Tap("BattleBtn");
        Assert.Equal(1, Logged("Progression:Start:USM:Start:CharacterSelectionBattleNow:0"));
        Assert.Equal(1, Logged("Design:ModeSelection:Start"));
    }

    [Fact]
    public void ServerRequestsCarryTheBuildAppAndPage()
    {
        request login = RequestBuilder.GetLoginRequestObject();
        Assert.Equal("gw3d_login.aspx", login.call_params["PageName"]);
        Assert.Equal(ServerConstants.IMEI_VALUE, login.call_params["imeiNumber"]);
        request register = RequestBuilder.GetRegistrationRequestObject("a@b.c", "Gang");
        // Every value is compared in the dictionary's enumeration order, so adding or reordering a
        // request parameter breaks this assert.
        Assert.Equal(new object[] { 1, 2600, ServerConstants.IMEI_VALUE, "gw3d_register.aspx", "a@b.c", "Gang" }, register.call_params.Values.ToArray());
        request verify = RequestBuilder.GetInAppVerifyRequestObject(1, "{}", "sig", "GPA.1");
        Assert.Equal("gw3d_inAppServerLogs.aspx", verify.call_params["PageName"]);
        Assert.Equal("GPA.1", verify.call_params["orderId"]);
        // The in-app verify request carries the order id as given and "google" as its market.
        Assert.Equal("google", verify.call_params["market"]);
    }
}
