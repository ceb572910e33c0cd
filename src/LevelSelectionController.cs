using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DoozyUI;
public class LevelSelectionController : MonoBehaviour
{
    public GameObject[] lockBtn;  

    public GameObject[] lvlNum;

    public GameObject LoadingImage;

    public Sprite selectedSprit;

    public GameObject infinityLockBtn;

    public GameObject InfinityTest;
	
    // Use this for initialization
	void Start ()
    {
        // Past the last button (endless levels played), every button is unlocked.
        int lastUnlocked = Mathf.Min(PreferenceManager.getLevelsPlayed(), lockBtn.Length - 1);
        // Starts at 1, so level 1 at index 0 is never unlocked here.
        for(int i=1; i<=lastUnlocked;i++)
        {
            lockBtn[i].SetActive(false);
            lvlNum[i].SetActive(true);

        }

        // Highlights the button at the played count, which is the next level after the last one
        // played.
        lockBtn[lastUnlocked].GetComponentInParent<Image>().sprite = selectedSprit;

        // Infinite mode unlocks after 10 levels played.
        if(PreferenceManager.getLevelsPlayed()>=10)
        {
            infinityLockBtn.SetActive(false);
            InfinityTest.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void SelectedLvl(int lvl)
    {
        stopBgMusic();
        // Level numbers start at 1, while the arrays start at 0. A level whose lock is still shown
        // is ignored.
        if (!lockBtn[lvl-1].activeSelf)
        {
            GameConstants.selectedLevel = lvl ;
            SceneManager.LoadScene("TutorialMode");
            LoadingImage.SetActive(true);
        }
        else
        {
            return;
        }
    }


    public void OnInfinite()
	{
		// Infinite mode plays the level after the highest one played.
		GameConstants.selectedLevel = PreferenceManager.getLevelsPlayed()+1;
		// The battle's leaderboard is there only when this opens over a level.
		TutorialScript tutorial = FindObjectOfType<TutorialScript>();
		if (tutorial != null)
		{
			tutorial.LeaderBoard.SetActive(false);
		}
		SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
        stopBgMusic();
    }


    public void OnBack()
    {
        SingeltonBase<MenuManager>.Instance.OnBack();

        
    }

    public void stopBgMusic()
    {
        FindObjectOfType<MenuManager>().stopBgSound();
    }


}
