using System;
using System.Diagnostics;
using System.Threading;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : GameTest, IDisposable
{
    readonly MenuManager menus;
    readonly ModeSelectionController gems;

    public PurchaseTests()
    {
        menus = new GameObject("MenuManager").AddComponent<MenuManager>();
        menus.IapScreen = Engine.Prefab("IapScreen");
        menus.RewardScreen = Engine.Prefab("RewardScreen");
        new GameObject("InAppHandler").AddComponent<InAppHandler>();

        var selection = new GameObject("CharacterSelection").AddComponent<CharacterSelectionController>();
        selection.enabled = false;
        selection.gemsCount = Scenes.Ui<Text>("SelectionGems", selection.transform);
        selection.OnlineBtn = Scenes.Ui<Button>("OnlineBtn", selection.transform).gameObject;

        gems = new GameObject("GemsScreen").AddComponent<ModeSelectionController>();
        gems.gemsCount = Scenes.Ui<Text>("GemsCount", gems.transform);
        gems.CoinsCount = Scenes.Ui<Text>("CoinsCount", gems.transform);
        gems.AdBtnText = Scenes.Ui<Text>("AdBtnText", gems.transform);
        Engine.Run(0.1f);
    }

    public new void Dispose()
    {
        GoogleIAB.answerPaid = false;
        base.Dispose();
    }

    static int Logged(string designEvent) { return GameAnalytics.events.FindAll(e => e == "Design:" + designEvent).Count; }

    [Fact]
    public void UnpaidGemPurchaseFailsOncePerTapAndGrantsNothing()
    {
        int before = PreferenceManager.getGems();
        gems.InAppBtn();
        Engine.Run(0.1f);
        int failed = Logged("GetGems:IAP:Failed");
        Assert.True(failed >= 1);

        gems.InAppBtn();
        Engine.Run(0.1f);
        Assert.Equal(failed + 1, Logged("GetGems:IAP:Failed"));
        Assert.Equal(before, PreferenceManager.getGems());
        Assert.Equal(0, PlayerPrefs.GetInt("GemsIAP"));
    }

    [Fact]
    public void PaidPurchaseIsRefusedByTheServerAndGrantsNothing()
    {
        GoogleIAB.answerPaid = true;
        int before = PreferenceManager.getGems();
        int success = Logged("GetGems:IAP:Success");
        menus.LoadIAPScreen();
        GameObject iapScreen = GameObject.Find("IapScreen(Clone)");
        Assert.NotNull(iapScreen);

        gems.InAppBtn();
        Stopwatch clock = Stopwatch.StartNew();
        while (iapScreen != null && clock.ElapsedMilliseconds < 10000)
        {
            Engine.Step();
            Thread.Sleep(5);
        }

        Assert.True(iapScreen == null);
        Assert.Equal(before, PreferenceManager.getGems());
        Assert.Equal(success, Logged("GetGems:IAP:Success"));
        Assert.Equal(0, PlayerPrefs.GetInt("GemsIAP"));
    }

    [Fact]
    public void RewardedVideoGivesAHundredGemsOnceAnAdIsLoaded()
    {
        int before = PreferenceManager.getGems();
        gems.WatchAd();
        Assert.Equal("Ad not Available", gems.AdBtnText.text);
        Assert.Equal(before, PreferenceManager.getGems());

        gems.WatchAd();
        Assert.Equal(before + 100, PreferenceManager.getGems());
        Assert.Equal(1, PlayerPrefs.GetInt("WatchAdd"));
        Assert.NotNull(GameObject.Find("RewardScreen(Clone)"));
    }
}
