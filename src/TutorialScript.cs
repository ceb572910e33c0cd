/*
 * Runs the on-screen prompts for the movement, punch and firing tutorials, chosen by
 * GameConstants.selectedLevel. Start shows the first prompt for the selected tutorial. It also
 * uses the saved preferences to show the punch button or inventory panel once those tutorials are
 * finished. Later steps come from TutorialCollider calls and from coroutines that check
 * GameConstants.aliveCount or tutorialIncremental every frame. When a check is met, a coroutine
 * updates the text and panels and saves the tutorial as finished.
 */
using UnityEngine;
using System.Collections;
using CnControls;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour
{
    public Text tutorialText;
    public GameObject tutorialTextObject;
    public GameObject PunchBtn;
    public GameObject tutorialBot;
    public GameObject Gun;    
    public SimpleJoystick joystick;
    public GameObject MainCanvas;
    public AudioSource firingAudio;
    public GameObject punchCol;
    public GameObject punchCol1;
    public GameObject LeaderBoard;
    public GameObject moveForwardHand;
    public GameObject swipeHand;


    public GameObject hud;
    public GameObject InventoryPanel;

    // Use this for initialization
    void Start()
    {        
        if(GameConstants.selectedLevel == GameConstants.movementTutorial)
        {
            Tutorial1Text();
        }
        // punch tutorial
        if(GameConstants.selectedLevel == GameConstants.punchTutorial)
        {
            PunchBtn.SetActive(true);
            tutorialText.transform.parent.gameObject.SetActive(true);
            tutorialText.text = "Tap punch button to knock down enemy";
        }
        // firing tutorial
        if(GameConstants.selectedLevel == GameConstants.firingTutorial)
        {
            tutorialText.transform.parent.gameObject.SetActive(true);
            tutorialText.text = "Pick up gun";
            StartCoroutine(GunPickUp());
        }

        // A preference value of 1 marks a finished tutorial, so the punch button and inventory
        // panel are shown whatever level is selected.
        if(PreferenceManager.getPunchTutorial() == 1)
        {
            PunchBtn.SetActive(true);
        }

        if(PreferenceManager.getShootingTutorial() == 1)
        {
            InventoryPanel.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // movement tutorial
    public void Tutorial1Text()
    {
        // The movement prompt appears only until the movement tutorial has been saved as finished.
        if (PreferenceManager.getMovementTutorial() != 1)
        {
            tutorialTextObject.SetActive(true);
            moveForwardHand.SetActive(true);
            tutorialText.text = "Use joystick to move forward";
        }
    }

    IEnumerator IfSwipe()
    {
        moveForwardHand.SetActive(false);
        // The swipe hint is skipped once the tutorial is saved as finished, but the 6-second wait
        // and the cleanup below still run.
        if (PreferenceManager.getMovementTutorial() != 1)
        {
            swipeHand.SetActive(true);
            tutorialText.text = "Rotate joystick left and move towards escape point";
        }
        yield return new WaitForSeconds(6);
        swipeHand.SetActive(false);
        PreferenceManager.setMovementTutorial();
        // Setting movementTutorial to 400 changes what later checks against
        // GameConstants.movementTutorial match for the rest of the session.
        GameConstants.movementTutorial = 400;
        tutorialTextObject.SetActive(false);
    }

    public void freezeJoystick()
    {
        StartCoroutine(IfSwipe());
    }

    // punch tutorial
    public void UsePunchButton()
    {
        PunchBtn.SetActive(true);
        tutorialTextObject.SetActive(true);
        tutorialText.text = "Tap punch button to knock down enemy";
        punchCol.SetActive(true);
        // CheckAliveCount waits until aliveCount is no longer 2 and then hides the prompt text.
        StartCoroutine(CheckAliveCount());
    }

    public void UsePunchButton2()
    {
        PunchBtn.SetActive(true);
        tutorialTextObject.SetActive(true);
        tutorialText.text = "Tap punch button to knock down enemy";
        // The first punch step turns punchCol on, while this second step turns punchCol1 off.
        punchCol1.SetActive(false);
        StartCoroutine(checkAliveEnemies());
    }

    IEnumerator checkAliveEnemies()
    {
        // Waits until no enemies are alive, then 2 seconds more, before saving the punch tutorial
        // as finished.
        while (GameConstants.aliveCount >= 1)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(2);
        PreferenceManager.setPunchTutorial();
    }

    IEnumerator CheckAliveCount()
    {
        while (GameConstants.aliveCount == 2)
        {
            yield return new WaitForEndOfFrame();
        }
        PunchBtn.SetActive(true);
        tutorialTextObject.SetActive(false);        
    }


    public void PickGun()
    {
        tutorialTextObject.SetActive(true);
        Gun.SetActive(true);
        tutorialText.text = "Pick up the gun";
        StartCoroutine(GunPickUp());
    }

    public IEnumerator GunPickUp()
    {
        tutorialTextObject.SetActive(true);
        Gun.SetActive(true);
        // Checks every frame until tutorialIncremental is 1 or more, then shows the inventory
        // panel and chains into OnFireBtn.
        while (GameConstants.tutorialIncremental < 1)
        {
            yield return new WaitForEndOfFrame();
        }
        InventoryPanel.SetActive(true);
        tutorialText.text = "Target is locked tap fire to shoot";
        StartCoroutine(OnFireBtn());
    }

    public IEnumerator OnFireBtn()
    {
        while (GameConstants.aliveCount >= 1)
        {
            yield return new WaitForEndOfFrame();
        }

        // Once every enemy is down, the firing sound is muted. One second later the main canvas is
        // hidden, the shooting tutorial is saved as finished, and the level-complete menu and
        // leaderboard replace the HUD.
        tutorialTextObject.SetActive(false);

        firingAudio.mute = true;
        yield return new WaitForSeconds(1);
        MainCanvas.SetActive(false);
        PreferenceManager.setShootingTutorial();
        SingeltonBase<MenuManager>.Instance.LoadMenu(MenuManager.MenuStates.LEVELCOMPLETE);
        LeaderBoard.SetActive(true);
        hud.SetActive(false);

    }
}
