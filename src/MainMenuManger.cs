/*
 * Handles the end of a battle scene. That covers kill and spectating messages, hiding the HUD
 * while spectating, choosing the victory or failure menu, and leaving online sessions. Start
 * counts the battle and asks for ads to be loaded. GameComplete is the shared finish path: the
 * cancel and continue handlers hide the HUD, map and pop-up and then call it. Online, it chains
 * disconnectPlayer and showLevelEndWithDelay through Invoke calls 0.5 s and then 0.8 s apart.
 * isGameEnd stops the spectating cancel button from reappearing once the game has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManger : MonoBehaviour
{
    public Text killCount;
    public GameObject hud;

    public GameObject map;

    public GameObject cancelBtn;
    public Text killMessage;
    public Text spectatingMsg;

    public LevelWinScreen WinScreen;

    public PlayerController player;
    public InventoryGunController gunController;
    public InventoryUIController inventoryController;
    public GameObject joyStick;

    public MultiplayerUIController mulUI;

    public GameObject LeaderBoard;

    public GameObject popUpScreen;
    public GameObject miniMap;
    /// <summary>
    /// Set by the cancel handlers once the match is over. hideComponentsForSpectatingMode reads it
    /// so that a later spectating call does not show the cancel button again.
    /// </summary>
    private bool isGameEnd = false;
    void Start()
    {
        // The level-end ad request receives the incremented count, so the counter must be raised
        // before that call.
        GameConstants.currentBattleCount++;

        SingeltonBase<NORRELIATapdaqHandler>.Instance.RequestLevelEndAd(GameConstants.currentBattleCount);

        SingeltonBase<Admanager>.Instance.loadAd();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void killMessageFn(string killer, string killed)
    {
        killMessage.text = killer + " eliminated " + killed;
        // The pending reset is cancelled first, so each new kill message stays up for a full 3
        // seconds instead of being cleared by an older timer.
        CancelInvoke("resetMessage");
        Invoke("resetMessage", 3.0f);
    }

    public void spectatingMsgFn(string playerName)
    {
        spectatingMsg.text = "Spectating: " + playerName;
        hideComponentsForSpectatingMode();
        // Any open pop-up is forced back when spectating starts; the null check covers scenes
        // without a PopUpController.
        PopUpController pc = FindObjectOfType<PopUpController>();
        if (pc != null)
        {
            pc.movePopBackForcfully();

        }
    }
    void resetMessage()
    {
        killMessage.text = string.Empty;
    }
    public void GameComplete()
    {

        // The distance is credited to the achievement and then zeroed, so a later call here or in
        // OnCancelTutorialMode does not count it twice.
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE,GameConstants.Distance);
        GameConstants.Distance = 0;
        if (GameConstants.isOffLineMode)
        {     
            miniMap.SetActive(false);
        }
        destroyHealthBars();

        // The serialized reference may be empty, so the object tagged Player is looked up. If none
        // is found, the failure branch below runs.
        if (!player)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject)
            {
                player = playerObject.GetComponent<PlayerController>();
            
            }
        }
        if (player)
        {
            // Only rank 1 counts as a win. Every other rank, and a missing player, leads to a
            // failure menu. Offline missions get LEVELFAILED plus a progression event naming the
            // mission; online matches get FAIL.
            if (player.playerData.pRank == 1)
            {
                SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.VICTORY);
                LeaderBoard.SetActive(true);
                SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEBATTLEWON,1);
            }
            else
            {
                if(GameConstants.isOffLineMode)
                {
                    SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel + "Failed", 0);
                    SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELFAILED);
                }
                else
                {
                    SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.FAIL);
                }
                LeaderBoard.SetActive(true);
            }
        }
        else
        {
            if (GameConstants.isOffLineMode)
            {
                SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USM", "Missions", "Mission" + GameConstants.selectedLevel + "Failed", 0);
                SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELFAILED);
            }
            else
            {

                SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.FAIL);
            }
            LeaderBoard.SetActive(true);
        }

        // Online games leave the room 0.5 s after the result menu is loaded. disconnectPlayer then
        // schedules the level-end ad a further 0.8 s later.
        if (!GameConstants.isOffLineMode)
        {

            spectatingMsg.text = string.Empty;
            Invoke("disconnectPlayer", 0.5f);
        }
    }
    void disconnectPlayer()
    {
        mulUI.onDisconnect();
        spectatingMsg.text = string.Empty;
        Invoke("showLevelEndWithDelay", 0.8f);
    }

    public void showLevelEndWithDelay()
    {
        SingeltonBase<NORRELIATapdaqHandler>.Instance.ShowLevelEndAd();
    }

    public void hideComponentsForSpectatingMode()
    {
        hud.SetActive(false);
        if (!isGameEnd)
        {
            cancelBtn.SetActive(true);
        }
        map.SetActive(false);

        HealthDecremental hd = FindObjectOfType<HealthDecremental>();
        if (hd)
        {
            hd.setCamLight(true);
        }
    }
    public void rePLay()
    {
        WinScreen.gameObject.SetActive(false);
        SceneManager.LoadScene("Menu");
    }
    public void onCancelSpectating()
    {
        cancelBtn.SetActive(false);
        hud.SetActive(false);
        map.SetActive(false);
        popUpScreen.SetActive(false);
        // Turns off the countdown text so it does not stay on screen over the result menu.
        mulUI.timeUpdater.enabled = false;
        GameComplete();
        // The flag is set after GameComplete, so it is still false while that call runs.
        isGameEnd = true;
        resumeBgMusic();
    }

    public void OnCancelSpectatingOfLineMode()
    {
        cancelBtn.SetActive(false);
        hud.SetActive(false);
        map.SetActive(false);
        popUpScreen.SetActive(false);
        GameComplete();
        isGameEnd = true;
    }

    public void OnCancelTutorialMode()
    {
        cancelBtn.SetActive(false);
        hud.SetActive(false);
        map.SetActive(false);
        popUpScreen.SetActive(false);
        isGameEnd = true;
        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.DISTANCE, GameConstants.Distance);
        GameConstants.Distance = 0;
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.CHARACTERSELECTION);
    }

    public void OnQuit()
    {
        mulUI.timeUpdater.enabled = false;
        PopUpController pc = FindObjectOfType<PopUpController>();
        popUpScreen.SetActive(true);
        // Slides the pop-up to local x 0 over one second.
        LeanTween.moveLocalX(popUpScreen, 0f, 1f);        
        hud.SetActive(false);
        resumeBgMusic();
    }

    public void OnQuitOffLineMode()
    {
        PopUpController pc = FindObjectOfType<PopUpController>();
        popUpScreen.SetActive(true);
        LeanTween.moveLocalX(popUpScreen, 0f, 1f);
        hud.SetActive(false);
        resumeBgMusic();
    }
    public void resumeBgMusic()
    {
        SingeltonBase<MenuManager>.Instance.BgSound.mute = false;
    }

    public void onGameConnected()
    {
        hud.SetActive(true);
        map.SetActive(true);
    }
    public void onCancelContinue()
    {
        if (!player)
        {
            // When the field is empty, this lookup needs a tagged Player object to exist, because
            // the result is used without a null check.
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        }
        // The player's rank becomes the current alive count before the normal cancel path runs
        // GameComplete. Any value other than 1 there leads to the failure menu.
        player.playerData.pRank = GameConstants.aliveCount;
        onCancelSpectating();
    }

    public void EnableTimer()
    {
        // Does nothing when mulUI is not assigned.
        if (mulUI != null)
        {
            mulUI.timeUpdater.enabled = true;
        }
    }

    public void destroyHealthBars()
    {
        // Removes every object tagged HealthBars; GameComplete calls this before showing the
        // result menu.
        GameObject[] healthBarObjects = GameObject.FindGameObjectsWithTag("HealthBars");
        foreach (GameObject healthBarObject in healthBarObjects)
        {
            Destroy(healthBarObject);
        }
    }
}
