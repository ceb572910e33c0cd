/*
 * Fills one leaderboard row's text fields, blanking the rank and score for an entry without a rank
 * and recolouring the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class UserData
{
	public string name;
	public int score;
	public int rank;
	public string id;
}


public class RankData : MonoBehaviour
{
	public Text RankNumber;
	public Text Name;
	public Text Score;

	public void SetRankData (int rank, string name, int score, bool is_player)
	{
		// A rank of -1 means no rank, and clears both the rank and score text while still showing
		// the name.
		if (rank != -1)
			RankNumber.text = rank.ToString () + "."; 
		else
			RankNumber.text = string.Empty; 
		Name.text = name;
		if (rank != -1)
			Score.text = score.ToString ();
		else
			Score.text = string.Empty;
		if (is_player) {
			// Dividing by 255 maps the 0–255 components to Unity's 0–1 range, giving about (0,
			// 0.47, 0.18, 1).
			Color color = new Color (0, 120, 47, 255) / 255;
			Name.color = color;
			Score.color = color;
		}
	}
}
