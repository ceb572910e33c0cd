/*
 * Handles a pop-up's continue and cancel buttons. Each continue handler forwards to a matching
 * MainMenuManger method when one is in the scene and resumes background sound three seconds later
 * through Invoke. The cancel handlers slide the pop-up to local x -2068, bring the HUD back for a
 * living player and stop background sound; the online cancel also restarts the timer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopUpController : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{


	}

    // Update is called once per frame
    void Update()
    {
    }

    public void OnContinue()
    {
        MainMenuManger menuManger = FindObjectOfType<MainMenuManger>();
        if (menuManger != null)
        {
            menuManger.onCancelContinue();
        }
        Invoke("resumeBgMusic",3);
    }
    public void resumeBgMusic()
    {
        SingeltonBase<MenuManager>.Instance.ResumeBgSound();
    }
    public void stopBgMusic()
    {
        SingeltonBase<MenuManager>.Instance.stopBgSound();
    }

    public void OnContinueOffLine()
	{
		MainMenuManger menuManger = FindObjectOfType<MainMenuManger>();
		if (menuManger != null)
		{
			menuManger.OnCancelSpectatingOfLineMode();
		}
        Invoke("resumeBgMusic", 3);
    }

	public void OnContinueTutorialMode()
	{
        // Levels 1 to 10 map to indices 0 to 9, so level 3 hides levels[2]; higher levels skip
        // this step.
        if(GameConstants.selectedLevel <= 10)
        {
            FindObjectOfType<LevelController>().levels[GameConstants.selectedLevel - 1].SetActive(false);
        }


		MainMenuManger menuManger = FindObjectOfType<MainMenuManger>();
		if (menuManger != null)
		{
			menuManger.OnCancelTutorialMode();
		}
        Invoke("resumeBgMusic", 3);
    }

	/// <summary>
	/// Slides the pop-up off without touching the HUD or the sound.
	/// </summary>
	public void movePopBackForcfully()
	{
		LeanTween.moveLocalX(gameObject, -2068f, 1.0f);
	}

    public void OnCancel()
    {
        LeanTween.moveLocalX(gameObject, -2068f, 1.0f);

        MainMenuManger menuManger = FindObjectOfType<MainMenuManger>();
        PlayerController player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            if (!player.AmIDead && menuManger != null)
			{
				menuManger.hud.SetActive(true);
            }
            // The timer is turned back on only outside offline mode, and only when a
            // PlayerController exists.
            if (!GameConstants.isOffLineMode && menuManger != null)
            {
                
				menuManger.EnableTimer();
            }
        }
        stopBgMusic();
    }

	public void OnCancelOffLine()
	{
		LeanTween.moveLocalX(gameObject, -2068f, 1.0f);

		MainMenuManger menuManger = FindObjectOfType<MainMenuManger>();
		if (!FindObjectOfType<PlayerController>().AmIDead && menuManger != null)
		{
			menuManger.hud.SetActive(true);
		}
        stopBgMusic();
	}
}
