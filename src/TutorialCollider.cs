/*
 * Handles trigger contacts in tutorial levels. On level 1, a Player entering a non-victory
 * collider starts the joystick rotation hint, and entering a victory collider finishes the
 * mission. On the punch tutorial level, the punch prompt shown depends on how many enemies are
 * still alive. An object tagged Checkpoint entering the trigger runs the same finishing sequence.
 * That sequence hides the entering object, joystick, minimap and HUD, opens the level-complete
 * menu, adds one level and the travelled distance to achievements, resets the distance and logs an
 * analytics event.
 */
using UnityEngine;

using GameAnalyticsSDK;

public class TutorialCollider : MonoBehaviour
{
    // exit/enter script for tutorial missions

    public GameObject miniMapObj;
    public GameObject hud;
    public bool isVictory;      

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            // Level 1 holds two of these colliders, and isVictory tells the starting hint trigger
            // apart from the finish trigger.
            if (GameConstants.selectedLevel == 1)
            {
                if (!isVictory)
                {
                    // FindObjectOfType searches the scene on every call, so a TutorialScript must
                    // be present in it.
                    FindObjectOfType<TutorialScript>().freezeJoystick();
					
                }
                else
                {
					
                    // Here col is the player, so the player object itself is deactivated.
                    col.gameObject.SetActive(false);
                    FindObjectOfType<TutorialScript>().joystick.gameObject.SetActive(false);
                    miniMapObj.SetActive(false);
                  	SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);
                  	SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.LEVELS, 1);
					SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, GameConstants.Distance);
                    // The distance is added to achievements before it is reset, so the next
                    // mission counts from zero.
                    GameConstants.Distance = 0;
                    // For level 1 the event name is "Mission1Success", and it is logged with
                    // status Start.
                    SingeltonBase<GAManager>.Instance.LogProgressionEvent(GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel + "Success", 0);
                    FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(true);
                    hud.SetActive(false);

                    Invoke("DisablePlayer", 1);
                }
            }
            if (GameConstants.selectedLevel == GameConstants.punchTutorial)
            {
                // An aliveCount of 2 shows the first punch prompt and an aliveCount of 1 shows the
                // second; any other count shows nothing.
                if (GameConstants.aliveCount == 2)
                {
                    FindObjectOfType<TutorialScript>().UsePunchButton();
                }

                if (GameConstants.aliveCount == 1)
                {
                    FindObjectOfType<TutorialScript>().UsePunchButton2();
                }
            }
        }

        if (col.gameObject.tag.Equals("Checkpoint"))
        {
            Debug.LogError("check");
            // In this branch the deactivated object is the checkpoint, not the player.
            col.gameObject.SetActive(false);
            FindObjectOfType<TutorialScript>().joystick.gameObject.SetActive(false);
            miniMapObj.SetActive(false);
            SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);
            SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.LEVELS, 1);
			SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, GameConstants.Distance);
            GameConstants.Distance = 0;
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel + "Success", 0);
            FindObjectOfType<TutorialScript>().LeaderBoard.SetActive(true);
            hud.SetActive(false);
            Invoke("DisablePlayer", 1);
        }
    }

    public void DisablePlayer()
    {        
    }    
}
