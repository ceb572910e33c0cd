/*
 * Starts an offline match two seconds after load with 10 enemies and local input. Once per second
 * it mirrors the alive and kill counts to the HUD. When none remain, it hides the HUD, calls
 * GameComplete and ends the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OffLineModeController : MonoBehaviour
{
	public PlayerController playerController;

	public PlayerInputController playerInputController;
	public Text enemyCount, killCount;
	bool matchRunning = true;
	// Use this for initialization
	IEnumerator Start()
	{
		yield return new WaitForSeconds(2);
		GameConstants.isOffLineMode = true;
		GameConstants.aliveCount = 10;
		GameConstants.sandBoxMode = false;
		GameConstants.playerKillCount = 0;
		playerInputController.isLocal = true;
		enemyCount.text = "10";
		StartCoroutine(UpdateDelay());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator UpdateDelay()
	{
		yield return new WaitForEndOfFrame();
		while (matchRunning)
		{
			yield return new WaitForSeconds(1);
			enemyCount.text = GameConstants.aliveCount.ToString();
			killCount.text = GameConstants.playerKillCount.ToString();
			// Rank tracks enemies left, e.g. 4 alive means rank 4.
			playerController.playerData.pRank = GameConstants.aliveCount;
			if (GameConstants.aliveCount == 0)
			{
				playerController.playerData.pRank = 1;
				MainMenuManger menu = FindObjectOfType<MainMenuManger>();
				menu.hud.SetActive(false);
				menu.GameComplete();
				matchRunning = false;
			}
		}
	}

}
