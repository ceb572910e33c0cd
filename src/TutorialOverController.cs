/*
 * Handles the screen shown when a tutorial ends. Start logs Tutorial2End once the tutorial flag is
 * set. Next shows an ad, logs Tutorial1Next or Tutorial2Next depending on whether the
 * shooting-tutorial value is zero, and opens the loading menu two seconds later.
 */
using UnityEngine;

public class TutorialOverController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (PreferenceManager.HasBeenThroughTutorial)
        {   
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "Tutorial2End", 0);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnNext()
    {
        SingeltonBase<NORRELIATapdaqHandler>.Instance.ShowAd();

        if (PreferenceManager.getShootingTutorial() == 0)
        {
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "Tutorial1Next", 0);
        }
        else
        {
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "Tutorial2Next", 0);
        }
        // LoadNext is called by name after two seconds, which leaves time for the ad call made
        // above.
        Invoke("LoadNext", 2.0f);
    }

    private void LoadNext()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LOADING);
    }

}
