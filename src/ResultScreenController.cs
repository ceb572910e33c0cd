/*
 * Shows the match results. Start reads the player's rank and score, adds the score to the saved
 * kill totals, grants gems by rank, hides the player and submits the new total to the leaderboard;
 * a level-end ad follows after 0.8 seconds. Without an object tagged Player, the rank shows 0 and
 * both score fields stay 0, so 0 is submitted. The buttons go back to the Menu scene or to
 * character selection with an ad, or open the leaderboard, achievements or rate-us menu.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultScreenController : MonoBehaviour {
    public Text rankLabel;
    public Text gems;
    
    private int totalScore;
    private int previousScore;

	// Use this for initialization
	void Start () 
	{
		// The storm shield is hidden only outside offline mode.
		if (!GameConstants.isOffLineMode)
		{
			FindObjectOfType<AreaChange>().stormShield.SetActive(false);
		}

        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        if (Player)
        {
            PlayerController playerController = Player.GetComponent<PlayerController>();
            rankLabel.text = playerController.playerData.pRank.ToString();
            // For example, 20 saved plus a match score of 4 stores 24 under both PlayerScore and
            // TotalKills.
            previousScore = PlayerPrefs.GetInt("PlayerScore", 0);
            totalScore = playerController.playerData.pScore;
            PlayerPrefs.SetInt("PlayerScore", (totalScore + previousScore));
            PlayerPrefs.SetInt("TotalKills", totalScore + previousScore);//score totat kill in this battle ad it with previous kills and save to local
            // The player is deactivated only after its data has been read.
            Player.SetActive(false);

            // Gems by rank: first gets 50, second 40, third 30, fourth 20 and fifth 10. Any other
            // rank, including 0 or 6 and above, gets 5.
            if (playerController.playerData.pRank == 1)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 50);
                gems.text = "+50";
            }
            else if (playerController.playerData.pRank == 2)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 40);
                gems.text = "+40";
            }
            else if (playerController.playerData.pRank == 3)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 30);
                gems.text = "+30";
            }
            else if (playerController.playerData.pRank == 4)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 20);
                gems.text = "+20";
            }
            else if (playerController.playerData.pRank == 5)
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 10);
                gems.text = "+10";
            }
            else
            {
                PreferenceManager.setGems(PreferenceManager.getGems() + 5);
                gems.text = "+5";
            }
        }
        else
        {
            rankLabel.text = "0";
        }
        

        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "MatchOver", 0);


        // showLevelEndWithDelay is called by name, so it must keep that name.
        Invoke("showLevelEndWithDelay",0.8f);
        // Uses the fields set above, which stay 0 when no player was found.
        SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(totalScore + previousScore);
        SingeltonBase<NORRELIATapdaqHandler>.Instance.ShowCrossPromotionOnNoInventory(GameConstants.currentBattleCount);

    }
    public void showLevelEndWithDelay()
    {
        SingeltonBase<NORRELIATapdaqHandler>.Instance.ShowLevelEndAd();
    }
    // Update is called once per frame
    void Update () {
		
	}

    public void OnMenu()
    {
		SceneManager.LoadScene("Menu");
        SingeltonBase<Admanager>.Instance.showAd();
    }

    public void OnBattle()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
        // Needs a MainMenuManger in the scene to hide its leaderboard.
        FindObjectOfType<MainMenuManger>().LeaderBoard.SetActive(false);
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "NextBattle", 0);
        SingeltonBase<Admanager>.Instance.showAd();
    }

    public void OnShowLeaderboard()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnShowLeaderBoard();
    }

    public void OnShowAchievements()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnShowAchievements();
    }

    public void OnRateUs()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        SingeltonBase<NORRELIATapdaqHandler>.Instance.CloseMenuAd();
    }
}
