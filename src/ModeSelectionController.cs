/*
 * Runs the mode selection panel. Online play costs 100 gems and loads the Photon scene; without
 * enough gems it slides in the gems screen, which offers a rewarded video or an in-app purchase.
 * Both rewards set a PlayerPrefs flag that RewardScreenController reads to show the amount, then
 * bring up the reward screen through MenuManager. Offline play opens level selection in tutorial
 * mode. The gem and coin labels are filled from storage in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DoozyUI;
using System;

public class ModeSelectionController : MonoBehaviour
{
    public GameObject onlineBtn;
    public TransitionScale scale;

    public GameObject GemsScreen;
    public Text gemsCount;
    public Text CoinsCount;

    public GameObject RewardScreen;

    public Text gemsText;

    public Text AdBtnText;

    private bool isRewardedAdRequestSent;



    // Use this for initialization
	void Start ()
    {
        
        gemsCount.text = PreferenceManager.getGems().ToString();
        CoinsCount.text = PlayerPrefs.GetInt("TotalCoins", 0).ToString();
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:Start");
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnPlay()
    {
        // For example, with 250 gems the player keeps 150 and the Photon scene loads; with 90 gems
        // nothing is spent.
        if (PreferenceManager.getGems() >= 100)
        {
            PreferenceManager.setGems(PreferenceManager.getGems() - 100);
            SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Start", "ModeSelectionOnline", 0);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:Online");

            SceneManager.LoadScene("Photon");
        }
        else
        {
            GemsScreen.SetActive(true);
            // Slides the gems screen to local y 0 over one second.
            LeanTween.moveLocalY(GemsScreen, 0, 1.0f);
        }
        // Runs on both branches, so tutorial mode is off even when the gems screen opens instead
        // of a match.
        GameConstants.isTutorialMode = false;
    }

    public void OnPlayOffline()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELSELECTION);
        GameConstants.isTutorialMode = true;
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:Offline");
    }

    public void ScaleBtn()
    {
        scale.enabled = false;
    }

    public void WatchAd()
    {
        // When a video is ready, AddGems runs as its reward callback. Otherwise a load is
        // requested at most once per panel instance, since the flag is never cleared here, and the
        // button text reports the failure for one second.
        if (SingeltonBase<TapdaqManager>.Instance.IsRewardedAdReady())
        {
            SingeltonBase<TapdaqManager>.Instance.ShowRewardedVideo(AddGems);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:WatchVideo:Show");
        }
        else
        {
            if (!isRewardedAdRequestSent)
            {
                SingeltonBase<TapdaqManager>.Instance.LoadAd(AdTypes.Rewarded);
                isRewardedAdRequestSent = true;
            }
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:WatchVideo:NotAvailable");
            AdBtnText.text = "Ad not Available";
            // DisableText is called by name after one second to clear the message.
            Invoke("DisableText", 1);
        }
    }

    private void DisableText()
    {
        AdBtnText.text = string.Empty;
    }

    public void InAppBtn()
    {
        InAppHandler.Purchase_Gems();

        SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:IAP:Clicked");
        // The handlers are added on every click; InAppHandler drops them only after a success or a
        // failure of their own kind, so a success also runs the success handlers of failed clicks.
        InAppHandler.InAppSuccess += new Action(() =>
        {
            gemsCount.text = PreferenceManager.getGems().ToString();
            SingeltonBase<MenuManager>.Instance.LoadRewardScreen();
            // Read and cleared by RewardScreenController, which then shows +1000.
            PlayerPrefs.SetInt("GemsIAP", 1);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:IAP:Success");
        });

        InAppHandler.InAppFailed += new Action(() =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:IAP:Failed");
        });
    }

    /// <summary>
    /// AddGems also ends by calling this with afterReward true, so closing after a reward logs no
    /// cancel event.
    /// </summary>
    public void OnBack(bool afterReward = false)
    {
        // Slides the panel to local y -1227 over one second.
        LeanTween.moveLocalY(gameObject, -1227f, 1.0f);
        CharacterSelectionController characterSelection = FindObjectOfType<CharacterSelectionController>();
        if (characterSelection != null)
        {
            // Makes the online button in character selection usable again, when that screen
            // exists.
            characterSelection.OnlineBtn.GetComponent<Button>().interactable = true;
        }

        if (!afterReward)
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GetGems:Cancel");
        }
    }

    public void  AddGems(Tapdaq.TDVideoReward reward)
    {
        // Makes RewardScreenController show +100, unless the purchase flag is also set.
        PlayerPrefs.SetInt("WatchAdd", 1);
        PreferenceManager.setGems(PreferenceManager.getGems()+100);
       
        CharacterSelectionController characterSelection = FindObjectOfType<CharacterSelectionController>();
        if (characterSelection != null)
        {
            characterSelection.UpdateGems();
        }
        // Requests the next rewarded video at once, so a later WatchAd can find one ready.
        SingeltonBase<TapdaqManager>.Instance.LoadAd(AdTypes.Rewarded);
        SingeltonBase<MenuManager>.Instance.LoadRewardScreen();
        OnBack(true);
	}

}
