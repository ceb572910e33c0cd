/*
 * Handles the main menu buttons. Play goes to character selection with tutorial mode off once five
 * levels have been played, and to the loading screen with tutorial mode on before that. In both
 * cases it then closes the menu ad and logs a start event to analytics. The other handlers open
 * the rate-us menu, the pop-up menu or the achievements view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuController : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnPlay()
	{
		// The same threshold of five levels is used by LoadingController and by the level-complete
		// routing.
		if (PreferenceManager.getLevelsPlayed() >= 5)
		{
			SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
			GameConstants.isTutorialMode = false;
		}
		else
		{
			SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
			GameConstants.isTutorialMode = true;
		}
        SingeltonBase<NORRELIATapdaqHandler>.Instance.CloseMenuAd();
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "MainMenuPlay", 0);
	}

    public void OnRemoveAds()
    {
        
    }

    public void OnRateUs()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        SingeltonBase<NORRELIATapdaqHandler>.Instance.CloseMenuAd();
    }

    public void OnPopUp()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.POPUP);
    }

    public void OnShowAchievements()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnShowAchievements();
    }
}
