using UnityEngine;

/// <summary>
/// The rows of a leaderboard screen, top rank first.
/// </summary>
public class LeaderBoardData : MonoBehaviour
{
	public RankData[] dataRows;
}
