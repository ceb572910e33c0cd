/*
 * Data asset for one achievement: display text, a category, gold and gem rewards, and a key for
 * the leaderboard service.
 */
using UnityEngine;

public class AchievementInfo : ScriptableObject
{

	public string name;
	public AchievementType achievementType;
	public string description;
	public int goldReward;
	public int gemsReward;
	public string googleKey;
	public enum AchievementType
	{
		OFFLINEKILLS,
		ONLINEKILLS,
		LEVELS,
		CHARACTERUNLOCK,
		DISTANCE,
		PICKUPS,
		ONLINEBATTLESTART,
		ONLINEBATTLEWON
	}
}
