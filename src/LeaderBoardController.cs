/*
 * Shows a leaderboard panel once LeaderBoardManager is ready. Start runs a coroutine that hides
 * the body, animates a loading label every second until the manager's ready flag is set, then
 * shows the body and calls assignData. That call fills the rows through setUserData and
 * setPlayerDataInRow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LeaderBoardController : MonoBehaviour {

	public Text LoadingLB;
	public GameObject LeaderBoardBody;
	public LeaderBoardData LBData;
	// Use this for initialization
	void Start () {
		try{
			StartCoroutine(WaitingLeaderboard());
		} catch(System.Exception exp){
			Debug.Log(exp);
		}
	}

	
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator WaitingLeaderboard()
	{
		LoadingLB.text = string.Empty;
		if(!LeaderBoardManager.Instance.isLeaderBoardReady)
		{
			LeaderBoardBody.SetActive(false);
		}

		int count = 0;
		yield return new WaitForSeconds(1.0f);
		while(!LeaderBoardManager.Instance.isLeaderBoardReady) 
		{
			if(count == 0)
			{
				LoadingLB.text = "Loading.";
			}
			else if(count == 1)
			{
				LoadingLB.text = "Loading..";
			}
			else
			{
				LoadingLB.text = "Loading...";
			}

			// count cycles 0, 1, 2, 0, so the label shows one, two, then three dots and starts
			// again.
			count ++; count %= 3;
			yield return new WaitForSeconds(1.0f);
		}

		LoadingLB.text = string.Empty;
		LeaderBoardBody.SetActive(true);
		LeaderBoardManager.Instance.assignData();
		yield return new WaitForSeconds (0.1f);
	}

	public void setUserData(int rank, string name, int score)
	{
		// Ranks are 1-based: rank 3 fills row index 2. Ranks past the number of rows are ignored.
		if(rank <= LBData.dataRows.Length)
		{
			LBData.dataRows[rank-1].SetRankData(rank, name, score, false);
		}
	}

	public void setPlayerDataInRow(int rank, string name, int score)
	{
		if(rank > 0)
		{
			// A player ranked beyond the table takes the last row and keeps their real rank. With
			// 10 rows, rank 57 is shown in row 9 as 57.
			if(rank >= LBData.dataRows.Length)
			{
				LBData.dataRows[LBData.dataRows.Length-1].SetRankData(rank, name, score, true);
			}
			else
			{
				LBData.dataRows[rank-1].SetRankData(rank, name, score, true);
			}
		}
	}
}
