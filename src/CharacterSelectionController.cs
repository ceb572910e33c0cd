/*
 * Runs the character-selection menu. On Start it unlocks each character whose kill threshold is
 * met by the saved "TotalKills" count. SetupMenu then redraws the panels, select button, counters
 * and player material for the index held in selectedCharacter. The next, previous and swipe
 * handlers change that index and call SetupMenu. They tween PlayerParent to the matching entry of
 * pos, move the focused model to z 0, and push a neighbour back to z 1.8 in idle. OnPlay charges
 * 100 gems for online mode and animates the counter before loading the "Photon" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionController : MonoBehaviour
{
    /// <summary>
    /// Indexed by selectedCharacter along with players and playerAnim, so each needs at least as
    /// many entries as CharacterInfoManager.Instance.characters.
    /// </summary>
    public Vector3[] pos;
    public GameObject PlayerParent;
    /// <summary>
    /// Index of the character on display. It is separate from PreferenceManager.SelectedCharacter,
    /// the saved choice, which changes only when an unlocked character is selected, rewarded or
    /// bought.
    /// </summary>
    private int selectedCharacter ;

    public Material MainPlayerMaterial;
    public Text AdBtnText;
    public GameObject[] players;
    public Text TotalKills;
    public Text  gemsCount;
    public Text  CoinsCount;
    public Animator[] playerAnim;
    public GameObject GemsScreen;
    public AudioSource coinSound;

    public GameObject unlockedByKillsPanel, unlockedByIAPPanel;
    public Button selectedButton;
    public Sprite selectedSprite, unselectedSprite;
    public Text  unlockedByKillsText , iapPriceText;
    public GameObject specialAbilityPanel;
    public Text specialAbilityDescriptionText;
    public GameObject OnlineBtn, LoadindScreen;
public AudioSource IAPsource;
public GameObject OnlineBtnText;
/// <summary>
/// Lets OnPlay start the offline button-text animation only once until DisableTextBtn clears it.
/// </summary>
private bool animationFlag;
/// <summary>
/// Keeps WatchAd from sending more than one rewarded-ad load request while no ad is ready.
/// </summary>
private bool isRewardedAdRequestSent;
void Start ()
{
        // The menu opens on the character last saved as selected.
        selectedCharacter = PreferenceManager.SelectedCharacter;

        // This runs before SetupMenu so the panels already reflect kill unlocks. For example, a
        // character with unlockAtKills 50 unlocks once TotalKills reaches 50. The
        // IsCharacterUnlocked check stops the analytics event from firing again on later visits.
        int KillsPlayerPref = PlayerPrefs.GetInt("TotalKills", 0);

        for (int i = 0; i < CharacterInfoManager.Instance.characters.Length; ++i)
        {
            if (CharacterInfoManager.Instance.characters[i].isUnlockedByKills 
                    && KillsPlayerPref >= CharacterInfoManager.Instance.characters[i].unlockAtKills  
                    && !PreferenceManager.IsCharacterUnlocked(i))
            {
                PreferenceManager.UnlockCharacter(i);

                // Event names use a 1-based number, so index 0 is logged as Stickman1.
                SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman" + (i + 1) + ":UnlockedByKills");
            }
        }
        SetupMenu();
        // The first slide takes 1 second, while the navigation handlers use 0.5 seconds.
        LeanTween.moveLocal(PlayerParent, pos[selectedCharacter], 1f);
        LeanTween.moveLocalZ(players[selectedCharacter], 0f, 0.50f);
        playerAnim[selectedCharacter].SetTrigger("FightMode");

    }

    void Update ()
    {
        
    }

    /// <summary>
    /// In online mode this enables the online button's scale transition only on the first call.
    /// Setting "ScaleTransition" to 1 makes every later call disable it instead.
    /// </summary>
    public void PlayBtnAnimation(){
        if (PreferenceManager.getIsOnlineMode()==1){
        if (PlayerPrefs.GetInt("ScaleTransition", 0)==1){
            OnlineBtn.GetComponent<TransitionScale>().enabled=false;}
        else{
            OnlineBtn.GetComponent<TransitionScale>().enabled=true;
            PlayerPrefs.SetInt("ScaleTransition",1);
        }
        }
    }
    public void TurnOnLineButtonOn(){
        OnlineBtn.SetActive(true);
    }


    #region TotalMenu

    public void OnBattle()
    {
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,"USM","Start","CharacterSelectionBattleNow",0);
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.MODE);
    }

    public void OnBack()
    {
        SingeltonBase<MenuManager>.Instance.OnBack();

    }
    /// <summary>
    /// Steps forward with wrap-around: with 15 characters, index 14 becomes 0.
    /// </summary>
    public void OnNextCharacter()
    {
        selectedCharacter++;
        selectedCharacter = (selectedCharacter >= CharacterInfoManager.Instance.characters.Length) ? 0 : selectedCharacter;

        SetupMenu();
        LeanTween.moveLocal(PlayerParent, pos[selectedCharacter], 0.5f);

        LeanTween.moveLocalZ(players[selectedCharacter], 0f, 0.50f);
        playerAnim[selectedCharacter].SetTrigger("FightMode");

        // The left neighbour is pushed back; after a wrap to 0 that is the last character.
        if ((selectedCharacter != 0))
        {
            // Pushes back and idles the character just left, one index lower.
            LeanTween.moveLocalZ(players[selectedCharacter - 1], 1.8f, 0.50f);
            playerAnim[selectedCharacter - 1].SetTrigger("idleMode");
        }
        else
        {
            LeanTween.moveLocalZ(players[players.Length - 1], 1.8f, 0.50f);
            playerAnim[players.Length - 1].SetTrigger("idleMode");
        }
    }

    /// <summary>
    /// Same steps as OnNextCharacter, but FlagReset runs when the focused model's forward tween
    /// completes.
    /// </summary>
    public void OnSwipeNext()
    {
        selectedCharacter++;
        selectedCharacter = (selectedCharacter >= CharacterInfoManager.Instance.characters.Length) ? 0 : selectedCharacter;

        SetupMenu();
        LeanTween.moveLocal(PlayerParent, pos[selectedCharacter], 0.5f);
        LeanTween.moveLocalZ(players[selectedCharacter], 0f, 0.50f).setOnComplete(FlagReset);
        playerAnim[selectedCharacter].SetTrigger("FightMode");

        if ((selectedCharacter != 0))
        {
            LeanTween.moveLocalZ(players[selectedCharacter - 1], 1.8f, 0.50f);
            playerAnim[selectedCharacter - 1].SetTrigger("idleMode");
        }
        else
        {
            LeanTween.moveLocalZ(players[players.Length - 1], 1.8f, 0.50f);
            playerAnim[players.Length - 1].SetTrigger("idleMode");
        }
    }

    public void OnSwipePrevious()
    {
        selectedCharacter--;
        // Wraps backward: index 0 becomes the last character.
        selectedCharacter = (selectedCharacter < 0) ? CharacterInfoManager.Instance.characters.Length - 1 : selectedCharacter;

        SetupMenu();
        LeanTween.moveLocal(PlayerParent, pos[selectedCharacter], 0.5f);

        LeanTween.moveLocalZ(players[selectedCharacter], 0f, 0.50f).setOnComplete(FlagReset);
        playerAnim[selectedCharacter].SetTrigger("FightMode");

        // Moves back the character one index higher, the one just left. This is skipped when the
        // new index is 0 or the last one, so no neighbour moves after a wrap from 0.
        if ((selectedCharacter != 0) && (selectedCharacter < CharacterInfoManager.Instance.characters.Length - 1))
        {
            LeanTween.moveLocalZ(players[selectedCharacter + 1], 1.8f, 0.50f);
            playerAnim[selectedCharacter + 1].SetTrigger("idleMode");
        }
    }
    /// <summary>
    /// Set back to false by FlagReset when a swipe's forward tween completes.
    /// </summary>
    public bool flag = false;

    public  void FlagReset()
    {
        flag = false;
    }
    public void OnPreviousCharacter()
    {
        selectedCharacter--;
        // Clamps at 0 instead of wrapping, unlike OnSwipePrevious.
        selectedCharacter = (selectedCharacter <= 0) ? 0 : selectedCharacter;

        SetupMenu();
        LeanTween.moveLocal(PlayerParent, pos[selectedCharacter], 0.5f);
        LeanTween.moveLocalZ(players[selectedCharacter], 0f, 0.50f);
        playerAnim[selectedCharacter].SetTrigger("FightMode");

        LeanTween.moveLocalZ(players[selectedCharacter + 1], 1.8f, 0.50f);
        playerAnim[selectedCharacter + 1].SetTrigger("idleMode");
    }

    /// <summary>
    /// If a rewarded ad is ready, UnlockCharacter becomes its reward callback. Otherwise a single
    /// load request goes out and the button shows a notice that DisableText clears after 1 second.
    /// </summary>
    public void WatchAd()
    {
        if (TapdaqManager.Instance.IsRewardedAdReady())
        {
            TapdaqManager.Instance.ShowRewardedVideo(UnlockCharacter);
        }
        else
        {
            if(!isRewardedAdRequestSent)
            {
                TapdaqManager.Instance.LoadAd(AdTypes.Rewarded);
                isRewardedAdRequestSent=true;
            }
            AdBtnText.text = "Ad not Available";
            Invoke("DisableText" , 1);
        }
    }
    /// <summary>
    /// Unlocks and selects whichever character is on display when the reward arrives, then requests
    /// the next rewarded ad. The null default lets it be called without a reward object.
    /// </summary>
    private void UnlockCharacter(Tapdaq.TDVideoReward reward = null)
    {
        PreferenceManager.UnlockCharacter(selectedCharacter);
        PreferenceManager.SelectedCharacter = selectedCharacter;
        SetupMenu();
        TapdaqManager.Instance.LoadAd(AdTypes.Rewarded);
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman" + (selectedCharacter + 1) + ":UnlockedByVideo");
    }

    private void DisableText()
    {
        AdBtnText.text = string.Empty;
    }

    /// <summary>
    /// Only an unlocked character can become the saved selection. SetupMenu then shows
    /// selectedSprite and updates MainPlayerMaterial.
    /// </summary>
    public void OnSelectedBtn()
    {
        if (PreferenceManager.IsCharacterUnlocked(selectedCharacter))
        {
            PreferenceManager.SelectedCharacter = selectedCharacter;    
            SetupMenu();
        }
    }
    public void selectionBtnPressed()
    {

    }
    #endregion
     
    #region InAppPurchase
    public void inApp()
    {
    }
    /// <summary>
    /// Routes display indices 10 to 14 to their purchase methods; any other index does nothing.
    /// </summary>
    public void characterUnlock()
    {
        if(selectedCharacter == 10)
        {
            inAppTourist();
        }
        if(selectedCharacter == 11)
        {
            inAppNinja();   
        }
        if(selectedCharacter == 12)
        {
            inAppBossRed();
        }
        if(selectedCharacter == 13)
        {
            inAppBossSuited();   
        }
        if(selectedCharacter == 14)
        {
            inAppM42();
        }
    }
    /// <summary>
    /// Starts the purchase and subscribes success and failure handlers to InAppHandler's events.
    /// The success handler reads selectedCharacter when the event is raised, so it unlocks
    /// whichever character is shown at that moment.
    /// </summary>
    public void inAppTourist()
    {
        InAppHandler.Purchase_Char1();

        // This event uses the fixed number 9 while the display index is 10.
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+9+":IAP:Clicked");
        InAppHandler.InAppSuccess += () =>
                {
                    PreferenceManager.UnlockCharacter(selectedCharacter);
                    PreferenceManager.SelectedCharacter = selectedCharacter;
                    IAPsource.Play();
                    SetupMenu();
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.CHARACTERUNLOCK, 1);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+9+":IAP:Success");
                };
        InAppHandler.InAppFailed += () =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+9+":IAP:Failed");
        };
    }
    /// <summary>
    /// Same flow as inAppTourist for index 11, through Purchase_Char, logged as Stickman10.
    /// </summary>
    public void inAppNinja()
    {
        
        InAppHandler.Purchase_Char();

        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+10+":IAP:Clicked");
        InAppHandler.InAppSuccess += () =>
                {
                    PreferenceManager.UnlockCharacter(selectedCharacter);
                    PreferenceManager.SelectedCharacter = selectedCharacter;
                    IAPsource.Play();
                    SetupMenu();
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.CHARACTERUNLOCK, 1);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+10+":IAP:Success");
                };
        InAppHandler.InAppFailed += () =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+10+":IAP:Failed");
        };       
    }
    /// <summary>
    /// Same flow for index 12, through Purchase_Char2, logged as Stickman11.
    /// </summary>
    public void inAppBossRed()
    {
        InAppHandler.Purchase_Char2();

        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+11+":IAP:Clicked");
        InAppHandler.InAppSuccess += () =>
                {
                    PreferenceManager.UnlockCharacter(selectedCharacter);
                    PreferenceManager.SelectedCharacter = selectedCharacter;
                    IAPsource.Play();
                    SetupMenu();
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.CHARACTERUNLOCK, 1);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+11+":IAP:Success");
                };
        InAppHandler.InAppFailed += () =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+11+":IAP:Failed");
        };
    }
    /// <summary>
    /// Same flow for index 13, through Purchase_Char3, logged as Stickman12.
    /// </summary>
    public void inAppBossSuited()
    {
        InAppHandler.Purchase_Char3();

        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+12+":IAP:Clicked");
        InAppHandler.InAppSuccess += () =>
                {
                    PreferenceManager.UnlockCharacter(selectedCharacter);
                    PreferenceManager.SelectedCharacter = selectedCharacter;
                    IAPsource.Play();
                    SetupMenu();
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.CHARACTERUNLOCK, 1);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+12+":IAP:Success");
                };
        InAppHandler.InAppFailed += () =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+12+":IAP:Failed");
        };
    }

    /// <summary>
    /// Same flow for index 14, through Purchase_Char4, logged as Stickman13.
    /// </summary>
    public void inAppM42()
    {
        InAppHandler.Purchase_Char4();

        SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+13+":IAP:Clicked");
        InAppHandler.InAppSuccess += () =>
                {
                    PreferenceManager.UnlockCharacter(selectedCharacter);
                    PreferenceManager.SelectedCharacter = selectedCharacter;
                    IAPsource.Play();
                    SetupMenu();
                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.CHARACTERUNLOCK, 1);
                    SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+13+":IAP:Success");
                };
        InAppHandler.InAppFailed += () =>
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("ChacaterSelection:Stickman"+13+":IAP:Failed");
        };
    }
    //when inapp success
    public void inAppSuccess()
    {
        //get current price of gems   
        int currentGems = System.Int32.Parse(gemsCount.text);
        //add the currentGems with player gems
        int temp = currentGems + PreferenceManager.getGems();
        // Int32.Parse throws if gemsCount.text is not a plain integer. For example, text "50" with
        // 200 stored saves 250.
        PreferenceManager.setGems(temp);
        //display the player gems
        gemsCount.text = PreferenceManager.getGems().ToString();
        IAPsource.Play();
    }
    #endregion

    public void UpdateGems()
    {
        gemsCount.text = PreferenceManager.getGems().ToString();
    }

    #region TopFunctions
    /// <summary>
    /// Shows the kills panel or the IAP panel only while the character is locked, and shows the
    /// select button only once it is unlocked. The button sprite marks whether this index is the
    /// saved selection.
    /// </summary>
    private void SetupMenu()
    {
        CharacterInfo currentCharacterInfo = CharacterInfoManager.Instance.characters[selectedCharacter];

        unlockedByKillsPanel.SetActive(currentCharacterInfo.isUnlockedByKills && !PreferenceManager.IsCharacterUnlocked(selectedCharacter));
        unlockedByIAPPanel.SetActive(currentCharacterInfo.isUnlockedByIAP && !PreferenceManager.IsCharacterUnlocked(selectedCharacter));
        unlockedByKillsText.text = currentCharacterInfo.unlockAtKills.ToString();

        selectedButton.gameObject.SetActive(PreferenceManager.IsCharacterUnlocked(selectedCharacter));
        selectedButton.image.sprite = (PreferenceManager.SelectedCharacter == selectedCharacter) ? selectedSprite : unselectedSprite;
        iapPriceText.text = currentCharacterInfo.iapPrice.ToString();
        //update the player gems
        gemsCount.text = PreferenceManager.getGems().ToString();
        //update the gold
        CoinsCount.text = PlayerPrefs.GetInt("TotalCoins",0).ToString();
        TotalKills.text = PlayerPrefs.GetInt("TotalKills",0).ToString();
        specialAbilityPanel.SetActive(currentCharacterInfo.haveSpecialAbility);
        specialAbilityDescriptionText.text = currentCharacterInfo.specialAbilityDescprition;
        //for updating main player texture
        if (PreferenceManager.SelectedCharacter == selectedCharacter)
        {
            // Only the saved selection changes the shared material, so browsing locked characters
            // leaves the player's look unchanged.
            MainPlayerMaterial.mainTexture = CharacterInfoManager.Instance.characters[selectedCharacter].texture;
        }

        // The first online-mode visit lets PlayBtnAnimation enable the scale transition and set
        // the preference; after that it is disabled.
        if (PreferenceManager.getIsOnlineMode()==1){
            if (PlayerPrefs.GetInt("ScaleTransition", 0)==0){
                PlayBtnAnimation();
                }
            else{
                OnlineBtn.GetComponent<TransitionScale>().enabled=false;
            }
        }
    }
    public void OnPlay()
    {
        if(PreferenceManager.getIsOnlineMode()==1)
        {
            // Worked case: with 250 gems the counter tweens from 250 down to 150.
            int currentTotalGems = PreferenceManager.getGems();
            int gemsAfterCharge = currentTotalGems - 100;
            // The button is disabled before the gem check, so it also stays non-interactable when
            // the gem screen opens instead.
            OnlineBtn.GetComponent<Button>().interactable = false;
            //check if player has 100 gems
            if(PreferenceManager.getGems()>=100)
            {
                SingeltonBase<MenuManager>.Instance.BgSound.mute = true;
                // After a 1 second delay, iTween calls GemsAnimation with the interpolated value
                // over 1 second, then calls LoadScene.
                iTween.ValueTo(gameObject, iTween.Hash(
                        "from", currentTotalGems,
                        "to", gemsAfterCharge,
                        "delay", 1f,
                        "time", 1f,
                        "easetype", iTween.EaseType.linear,
                        "onupdatetarget", gameObject,
                        "onupdate", "GemsAnimation",
                        "oncomplete", "LoadScene",
                        "oncompletetarget", gameObject)); 
                Invoke("PlayCoinSound", 0.50f);
                // Stored gems drop at once, before the counter animation finishes.
                PreferenceManager.setGems(PreferenceManager.getGems() - 100);
                SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,"USM","Start","ModeSelectionOnline",0);
                SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:Online");

            }
            else
            {
                // With fewer than 100 gems, the gem screen is shown and slid to local y 0.
                GemsScreen.SetActive(true);
                LeanTween.moveLocalY(GemsScreen,  0,  1f);
            }
            NORRELIATapdaqHandler.Instance.CloseMenuAd();
            GameConstants.isTutorialMode=false;
        }
        else
        {
            // Offline mode plays the online button's text animation instead of starting a match.
            if (animationFlag==false){
            animationFlag=true;
            OnlineBtnText.SetActive(true);
            OnlineBtnText.GetComponent<TransitionMove>().playForward();
            }
        }
    }
    
    public void DisableBtnText()
    {
        // DisableTextBtn runs 1 second later to reset and hide the text and clear animationFlag.
        Invoke("DisableTextBtn", 1);
    }

    public void DisableTextBtn()
    {
        OnlineBtnText.GetComponent<TransitionMove>().resetPositionToBegin();
        OnlineBtnText.SetActive(false);
        animationFlag=false;
    }

    public void OnGemsBtnPressed()
    {
        NORRELIATapdaqHandler.Instance.CloseMenuAd();
        GemsScreen.SetActive(true);
        LeanTween.moveLocalY(GemsScreen,  0,  1f);
    }
    //when scene change  it is used
    public void PlayCoinSound()
    {
        coinSound.Play();
    }

    public void LoadScene()
    {
        LoadindScreen.SetActive(true);
        // LoadScene by name requires "Photon" to be in the build's scene list.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Photon");
    }

    public void GemsAnimation(float value)
    {
        // Rounds the tween value for display, so 183.4 shows as 183.
        gemsCount.text = Mathf.RoundToInt(value).ToString();

    }

    public void OnPlayOffline()
    {
        // Players with no levels played go straight to tutorial level 1; others get the
        // level-selection menu. isTutorialMode is set true on both paths.
        if(PreferenceManager.getLevelsPlayed() >= 1)
        {
            SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELSELECTION);
        }else
        {
            GameConstants.selectedLevel = 1;
                 LoadindScreen.SetActive(true);
                 UnityEngine.SceneManagement.SceneManager.LoadScene("TutorialMode");
                 SingeltonBase<MenuManager>.Instance.stopBgSound();
        }
        NORRELIATapdaqHandler.Instance.CloseMenuAd();
        SingeltonBase<GAManager>.Instance.LogDesignEvent("ModeSelection:Offline");

        GameConstants.isTutorialMode=true;

    }

    public void OnShowLeaderboard()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnShowLeaderBoard();
    }

    public void OnShowAchievements()
    {
        SingeltonBase<LeaderBoardManager>.Instance.OnShowAchievements();
    }

    public void OnRateUs()
    {
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.RATEUS);
        NORRELIATapdaqHandler.Instance.CloseMenuAd();
    }

    #endregion
}
