/*
 * Shows the level results. When a level has just been completed, Start works out the health, time,
 * level and kill bonuses and adds them to the saved coin and kill totals. It then submits the
 * kills to the leaderboard and counts each label up from zero, one second after the previous one,
 * with coin drops and sounds following each count by 0.3 seconds. On any later Start it only shows
 * again the bonuses kept in the static fields from that run. The button handlers show an ad, hide
 * the battle leaderboard and move to the next menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCompleteController : MonoBehaviour {
	public Text LevelBonus, helathBonus, killBonus, timeBonus, TotalCoins, TotalKills;
	private int totalCoins;
	/// <summary>
	/// Only levelBonusValue is given a start value (100); the others start at 0, so without a
	/// LevelController the health and time bonuses stay zero.
	/// </summary>
	private int healthBonusValue, killBonusValue, timeBonusValue, TotalCoinsValue, TotalKillsValue,levelBonusValue = 100;

	public static int healthPreValue = 0, timePreValue, killPreValue;
    public bool isFailure;
    public AudioSource coinSound, killSound;
    public bool isLevelFail;
    public GameObject coinDropObj;
    public GameObject[] coinDropTargets;
    public GameObject skullDropObj,skullDropTarget;
    int targetIndex = -1;
    // Use this for initialization
    void Start () 
	{
		// The flag is cleared below, so the counting animation and the saved totals happen once
		// per completion; any later Start goes to the redisplay branch.
		if (GameConstants.isLevelcomplete)
		{
            Invoke("resumeBgMusic",2.5f);
            // Distance is reported to achievements before it is reset to 0; swapping these two
            // steps would report zero.
            SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, GameConstants.Distance);
            
            GameConstants.Distance = 0;
            GameConstants.isLevelcomplete = false;
            DeatroyHealthBars();
            // Health left on the player is paid out as coins one to one. Without a LevelController
            // (the offline match) there is no health or time bonus.
            if (FindObjectOfType<LevelController>() != null)
            {
                healthBonusValue = FindObjectOfType<LevelController>().playerInScene.GetComponent<JalriTec.Stats>().health;
				if (FindObjectOfType<LevelController>().MinTime>0)
				{
					// The cast truncates: a MinTime of 37.8 gives a time bonus of 37, and a zero
					// or negative MinTime leaves the bonus at 0.
					timeBonusValue = (int)FindObjectOfType<LevelController>().MinTime;
				}
            }
			killBonusValue = GameConstants.playerKillCount;
			// Kills add up across levels under PlayerScore, and TotalKills is set to the same sum.
			// For example, 12 saved plus 3 this level stores 15 in both keys and submits 15 to the
			// leaderboard.
			int previousKillCount = PlayerPrefs.GetInt("PlayerScore", 0);
			PlayerPrefs.SetInt("PlayerScore", (previousKillCount + killBonusValue));
			int currentKills = PlayerPrefs.GetInt("PlayerScore",0);
			PlayerPrefs.SetInt("TotalKills", currentKills);
			if (isLevelFail)
			{
				levelBonusValue = 0;
			}
			// These are static so that a later instance, started without the completion flag, can
			// show the same numbers in the else branch.
			healthPreValue = healthBonusValue;
			timePreValue = timeBonusValue;
			killPreValue = killBonusValue;
			// Kills are not paid as coins. With 60 health, a time bonus of 37 and a won level, the
			// total is 60 + 37 + 100 = 197; a failed level drops the 100.
			totalCoins = healthBonusValue + timeBonusValue + levelBonusValue;
			PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + totalCoins);
			SingeltonBase<LeaderBoardManager>.Instance.OnAddScoreToLeaderBorad(currentKills);

			// Each iTween ValueTo calls the named method every frame with the current float, which
			// is rounded into its label; the delays of 1 to 6 seconds make the six labels count up
			// one after another.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", levelBonusValue, "delay", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "LevelBonusAnimation"));
            if(levelBonusValue>0)
            {
                Invoke("PlayCoinSound", 1.3f);
            }
            
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", healthBonusValue, "delay", 2.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "healthBonusAnimation"));
			if (healthBonusValue > 0)
            {
                Invoke("DropCoinAfterDelay", 2.3f);
                Invoke("PlayCoinSound", 2.3f);
            }

			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", timeBonusValue, "delay", 3.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "timeBonusAnimation"));
            if(timeBonusValue > 0)
            {
                Invoke("DropCoinAfterDelay", 3.3f);
                Invoke("PlayCoinSound", 3.3f);
            }

            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", killBonusValue, "delay", 4.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "killBonusAnimation"));
            if (killBonusValue > 0)
            {
                Invoke("PlayKillSound", 4.3f);
            }

            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", totalCoins, "delay", 5.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "TotalCoinsBonusAnimation"));
            // The coin drop and sound for the total run even when the total is zero, so up to
            // three coins drop and targetIndex reaches at most 2.
            Invoke("DropCoinAfterDelay", 5.3f);
            Invoke("PlayCoinSound", 5.3f);
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GameConstants.playerKillCount, "delay", 6.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "TotalKillBonusAnimation"));
            if(GameConstants.playerKillCount>0)
            {
                Invoke("DropSkull", 6.3f);
                Invoke("PlayKillSound", 6.3f);
            }
            GameConstants.isReload = false;	
		}
		else
		{
			// Redisplay without animation: the level bonus label shows a fixed 100 and the total
			// adds the field's 100, while both kill labels use the kill count from the last
			// completion.
			LevelBonus.text = 100.ToString();
			helathBonus.text = healthPreValue.ToString();
			timeBonus.text = timePreValue.ToString();
			killBonus.text = killPreValue.ToString();
			int totalCoin = levelBonusValue + healthPreValue + timePreValue;
			TotalCoins.text = totalCoin.ToString();
			TotalKills.text = killPreValue.ToString();
		}

    }
    /// <summary>
    /// Called by name through Invoke, so renaming it stops the music from resuming with no error at
    /// compile time.
    /// </summary>
    public void resumeBgMusic()
    {
        FindObjectOfType<MenuManager>().ResumeBgSound();
    }
    public void DropSkull()
    {
        LeanTween.move(skullDropObj, skullDropTarget.transform.position, 1.0f);
    }
    /// <summary>
    /// targetIndex starts at -1, so each call moves the coin to the next target. With both the
    /// health and time bonuses positive, the drops use targets 0, 1 and 2; with only the health
    /// bonus positive, they use 0 and 1.
    /// </summary>
    public void DropCoinAfterDelay()
    {
        targetIndex++;
        CoinDrop();
    }
    public void CoinDrop()
    {
            LeanTween.move(coinDropObj, coinDropTargets[targetIndex].transform.position, 1.0f);
    }
    public void PlayCoinSound()
    {
        coinSound.Play();
    }
     public void PlayKillSound()
    {
        killSound.Play();
    }
    public void LevelBonusAnimation(float value)
    {
        LevelBonus.text = Mathf.RoundToInt(value).ToString();
    }

	public void healthBonusAnimation(float value)
	{
		helathBonus.text = Mathf.RoundToInt(value).ToString();
	}

	public void timeBonusAnimation(float value)
	{
		timeBonus.text = Mathf.RoundToInt(value).ToString();
	}

	public void killBonusAnimation(float value)
	{
		killBonus.text = Mathf.RoundToInt(value).ToString();
	}

    public void TotalCoinsBonusAnimation(float value)
    {
		TotalCoins.text = Mathf.RoundToInt(value).ToString();
    }

	public void TotalKillBonusAnimation(float value)
	{
		TotalKills.text = Mathf.RoundToInt(value).ToString();
	}

    // Update is called once per frame
    void Update () {
		
	}
	/// <summary>
	/// Order matters here: the levels-played record and the level increment both read selectedLevel
	/// before it advances, and the routing below reads the updated record.
	/// </summary>
	public void OnNextBattle()
	{
        SingeltonBase<Admanager>.Instance.showAd();
        if (!isFailure)
        {
            // Only ever raises the record, so replaying an earlier level never lowers it.
            if (GameConstants.selectedLevel > PreferenceManager.getLevelsPlayed())
            {
                PreferenceManager.setLevelsPlayed(GameConstants.selectedLevel);
            }
        }
        	
				
		// The online-mode flag is set when the selected level is 5, whether or not that level was
		// won.
		if (PreferenceManager.getIsOnlineMode() != 1)
		{
			if(GameConstants.selectedLevel == 5)
			{
				PreferenceManager.setIsOnlineMode();
			}
		}
		if (GameConstants.selectedLevel == 1)
		{
			GameConstants.aliveCount = 99;
		}
        // A failed level keeps selectedLevel, so the next battle replays the same level.
        if(!isFailure)
        {
            GameConstants.selectedLevel++;
        }
        // From five levels played on, the next battle goes through character selection; below that
        // it goes to the loading screen, which again picks levels played + 1.
        if(PreferenceManager.getLevelsPlayed() >= 5)
        {
            HideLeaderBoard();
            SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
        }
        else
        {
            HideLeaderBoard();
            SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
            SingeltonBase<MenuManager>.Instance.stopBgSound();
        }
	}

	public void OnMenu()
	{
        SingeltonBase<Admanager>.Instance.showAd();
        HideLeaderBoard();
		SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.MAINMENU);
	}

    /// <summary>
    /// The battle's leaderboard is there only in the levels, not in the offline match.
    /// </summary>
    void HideLeaderBoard()
    {
        TutorialScript tutorial = FindObjectOfType<TutorialScript>();
        if (tutorial != null)
        {
            tutorial.LeaderBoard.SetActive(false);
        }
    }

    /// <summary>
    /// Removes every object tagged HealthBars so that none remain in the scene.
    /// </summary>
    public void DeatroyHealthBars()
    {
        GameObject[] healthBars = GameObject.FindGameObjectsWithTag("HealthBars");
        foreach(GameObject healthBar in healthBars)
        {
            Destroy(healthBar);
        }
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
