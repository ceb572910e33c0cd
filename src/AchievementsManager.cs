/*
 * Forwards achievement progress to the leaderboard service by category, using the achievement
 * assets assigned in `achievements`.
 */
using UnityEngine;
using System.Linq;

public class AchievementsManager : SingeltonBase<AchievementsManager>
{
	public AchievementInfo[] achievements;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	public void IncrementAchievement (AchievementInfo.AchievementType type, int valueToIncrement)
	{

		// Every asset whose category matches gets the same increment, so duplicates of a type all
		// advance; with no match nothing is sent.
		var AchievementToIncrement = from achievement in achievements
				where achievement.achievementType == type
				select achievement;

		foreach (AchievementInfo achievement in AchievementToIncrement) {
			// Progress is reported by each asset's googleKey alone; the reward fields are not read
			// here.
			LeaderBoardManager.Instance.IncrementAchievement (achievement.googleKey, valueToIncrement);
		}

	}
}
