// The offline match against ten bots and an offline enemy's death, through the scenes as the
// host builds them, driven as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers Find, Run, KnockDown, Text, Menu, Achieved and Level are inherited from BattleTest.
/// Run takes command strings such as "wait 2.1" or "tap QuitButton", and Text reads a named label.
/// </summary>
public class OfflineMatchTests : BattleTest
{
    [Fact]
    public void KnockingDownAllTenBotsWinsTheOfflineMatch()
    {
        Engine.LoadScene("OffLineMode");
        PlayerController player = Find("Player(Clone)").GetComponent<PlayerController>();
        // The counts are only read after 2.1 s of play, and by then the living count stands at
        // ten: the player and ten bots less the one counted as the player's place, or however
        // BattleTest sets it up, as asserted.
        Run("wait 2.1");
        Assert.True(GameConstants.isOffLineMode);
        Assert.Equal(10, GameConstants.aliveCount);
        // Nine of the ten bots knocked down leaves one enemy (10 - 9 = 1) and nine kills, while
        // the HUD is still up.
        for (int i = 1; i <= 9; i++) KnockDown("Bot" + i);
        Run("wait 1");
        Assert.Equal("1", Text("EnemyCount"));
        Assert.Equal("9", Text("KillCount"));
        Assert.NotNull(Find("HUD"));

        // The tenth knock-down ends the match. The HUD gives way to the leaderboard, the player
        // ranks first and the won-battle achievement is counted once.
        KnockDown("Bot10");
        Run("wait 1");
        Assert.Null(Find("HUD"));
        Assert.NotNull(Find("LeaderBoard"));
        Assert.Equal(1, player.playerData.pRank);
        Assert.Equal(MenuManager.MenuStates.VICTORY, Menu());
        Assert.Equal(1, Achieved(AchievementInfo.AchievementType.ONLINEBATTLEWON));
    }

    [Fact]
    public void LeavingTheOfflineMatchFillsTheFailedScreenWhoseButtonsLeadOn()
    {
        Engine.LoadScene("OffLineMode");
        Run("wait 2.1");
        KnockDown("Bot1");
        // Quitting after a single kill lands on the failed screen once the 7 s wait is over. Its
        // level, health and time bonuses stay zero while the kill bonus and total kills each read
        // the one kill.
        Run("tap QuitButton", "wait 1", "tap ContinueButton", "wait 7");
        Assert.Equal(MenuManager.MenuStates.LEVELFAILED, Menu());
        Assert.Equal(new[] { "0", "0", "0", "1", "1" },
            new[] { "LevelBonus", "HealthBonus", "TimeBonus", "KillBonus", "TotalKills" }.Select(Text));
        Run("tap MenuBtn", "wait 0.1");
        Assert.Equal(MenuManager.MenuStates.MAINMENU, Menu());
    }

    [Fact]
    public void AKnockedDownEnemyCountsOnceAndIsGoneTwoSecondsLater()
    {
        // Level 3 is loaded through BattleTest, and after 2 s its Enemy1 carries an
        // OffLineBotController.
        Level(3);
        Run("wait 2");
        OffLineBotController enemy = Find("Enemy1").GetComponent<OffLineBotController>();
        KnockDown("Enemy1");
        Assert.Single(enemy.deathSound.played);
        Assert.True(enemy.mapItem.isHidden);
        Assert.True(enemy.mapItem.isIconDestroyed);
        Assert.Equal(1, GameConstants.aliveCount);
        Assert.Equal(1, GameConstants.playerKillCount);
        Assert.Equal(1, Achieved(AchievementInfo.AchievementType.OFFLINEKILLS));

        // A second knock-down of the same enemy changes neither count, so its death is counted
        // once. The object itself is removed within the next 2 s.
        KnockDown("Enemy1");
        Assert.Equal(1, GameConstants.aliveCount);
        Assert.Equal(1, GameConstants.playerKillCount);
        Run("wait 2");
        Assert.Null(Find("Enemy1"));
    }
}
