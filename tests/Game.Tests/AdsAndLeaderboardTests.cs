using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndLeaderboardTests : GameTest
{
    [Fact]
    public void RewardedVideoPaysItsRewardOnlyOnceLoadedAndOncePerLoad()
    {
        var demo = new GameObject("TapdaqDemo").AddComponent<TapdaqDemoGUI>();
        demo.rewardtxt = new GameObject("RewardText").AddComponent<Text>();
        Engine.Step();

        demo.ShowRewardedVideo();
        Assert.Equal("", demo.rewardtxt.text);
        demo.LoadRewardedVideo();
        demo.ShowRewardedVideo();
        Assert.Equal("Reward:==100", demo.rewardtxt.text);

        demo.rewardtxt.text = "";
        demo.ShowRewardedVideo();
        Assert.Equal("", demo.rewardtxt.text);
    }

    [Fact]
    public void LeaderboardFillsThePlayersRowWithHisBestScore()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(5000);
        SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(40);

        var board = new GameObject("LeaderBoard").AddComponent<LeaderBoardController>();
        board.LoadingLB = new GameObject("Loading").AddComponent<Text>();
        board.LeaderBoardBody = new GameObject("Body");
        board.LBData = board.gameObject.AddComponent<LeaderBoardData>();
        board.LBData.dataRows = new RankData[3];
        for (int i = 0; i < 3; i++)
        {
            RankData row = new GameObject("Row" + i).AddComponent<RankData>();
            row.RankNumber = row.gameObject.AddComponent<Text>();
            row.Name = new GameObject("Name").AddComponent<Text>();
            row.Score = new GameObject("Score").AddComponent<Text>();
            board.LBData.dataRows[i] = row;
        }
        Engine.Run(1.2f);

        RankData first = board.LBData.dataRows[0];
        Assert.Equal("1.", first.RankNumber.text);
        Assert.Equal("LocalPlayer", first.Name.text);
        Assert.Equal("5000", first.Score.text);
        Assert.Equal("", board.LBData.dataRows[1].Name.text);
    }
}
