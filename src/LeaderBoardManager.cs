using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Sign-in, the online-points leaderboard and the achievements over the platform's Social API. The player
/// is signed in when the manager wakes, and the leaderboard is loaded after sign-in and after each new score.
/// </summary>
public class LeaderBoardManager : SingeltonBase<LeaderBoardManager>
{
	/// <summary>
	/// True once scores have been loaded; LeaderBoardController waits for it before assignData.
	/// </summary>
	public bool isLeaderBoardReady;
	IScore[] scores = new IScore[0];

	public override void Awake()
	{
		base.Awake();
		Social.localUser.Authenticate(success =>
		{
			Debug.Log("LeaderBoardManager: signed in " + success);
			if (success)
			{
				GetPlayerScore();
			}
		});
	}

	public void GetPlayerScore()
	{
		Social.LoadScores(GPGSIds.leaderboard_based_on_online_points, loaded =>
		{
			scores = loaded;
			isLeaderBoardReady = true;
		});
	}

	/// <summary>
	/// Fills the open LeaderBoardController's rows from the loaded scores; the player's own row is
	/// highlighted.
	/// </summary>
	public void assignData()
	{
		LeaderBoardController controller = FindObjectOfType<LeaderBoardController>();
		foreach (IScore score in scores)
		{
			if (score.userID == Social.localUser.id)
			{
				controller.setPlayerDataInRow(score.rank, Social.localUser.userName, (int)score.value);
			}
			else
			{
				controller.setUserData(score.rank, score.userID, (int)score.value);
			}
		}
	}

	public void OnShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public void OnShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void OnAddScoreToLeaderBorad(int score)
	{
		Social.ReportScore(score, GPGSIds.leaderboard_based_on_online_points, success =>
		{
			if (success)
			{
				GetPlayerScore();
			}
		});
	}

	/// <summary>
	/// Adds steps to an incremental achievement: the platform keeps the total reached so far.
	/// </summary>
	public void IncrementAchievement(string googleKey, int steps)
	{
		Social.LoadAchievements(achievements =>
		{
			double done = 0;
			foreach (IAchievement achievement in achievements)
			{
				if (achievement.id == googleKey)
				{
					done = achievement.percentCompleted;
				}
			}
			Social.ReportProgress(googleKey, done + steps, success => Debug.Log("LeaderBoardManager: " + googleKey + " at " + (done + steps) + " " + success));
		});
	}

	/// <summary>
	/// "" when nobody is signed in.
	/// </summary>
	public string getUserName()
	{
		return Social.localUser.authenticated ? Social.localUser.userName : string.Empty;
	}
}
