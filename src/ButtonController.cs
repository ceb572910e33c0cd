/*
 * Sets up the combat buttons of a mission screen by comparing GameConstants.selectedLevel with
 * unlock levels set in the Inspector for each button. Start calls CheckButtonStatus first, which
 * turns on every button whose level has been passed. It then calls ButtonAnimation, which
 * highlights the button introduced on this level and shows a hint in buttonText's parent panel. A
 * button is highlighted by enabling its TransitionScale and tinting it red. On the firing level
 * the four melee buttons are hidden and only the firing button is highlighted.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonController : MonoBehaviour
{
    public GameObject punchButton;
    public GameObject jumpButton;
    public GameObject rollButton;
    public GameObject blockButton;
    public GameObject firingButton;

    /// <summary>
    /// Mission number on which the health hint is shown and the block button is hidden again.
    /// </summary>
    public int healthLevel;
    public int punchButtonLevel;
    public int jumpButtonLevel;
    public int rollButtonLevel;
    public int blockButtonLevel;
    public int firingLevel;

    public Text buttonText;
    // Use this for initialization
    void Start()
    {
        CheckButtonStatus();
        ButtonAnimation();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonAnimation()
    {
        // A button unlocked at level N is highlighted on level N+1, the first level where
        // CheckButtonStatus shows it. For example, jumpButtonLevel 3 makes the jump button flash
        // on level 4.
        if (GameConstants.selectedLevel == jumpButtonLevel + 1)
        {
            buttonText.transform.parent.gameObject.SetActive(true);
            buttonText.text = "Use Jump and Dive button to dodge enemy";
            jumpButton.GetComponent<TransitionScale>().enabled = true;
            jumpButton.GetComponent<Image>().color = Color.red;
        }

        if (GameConstants.selectedLevel == rollButtonLevel + 1)
        {
            buttonText.transform.parent.gameObject.SetActive(true);
            buttonText.text = "Use Jump and Dive button to dodge enemy";
            rollButton.GetComponent<TransitionScale>().enabled = true;
            rollButton.GetComponent<Image>().color = Color.red;
        }

        if (GameConstants.selectedLevel == blockButtonLevel + 1)
        {
            buttonText.transform.parent.gameObject.SetActive(true);
            buttonText.text = "Use block button while enemy is attacking";
            blockButton.GetComponent<TransitionScale>().enabled = true;
            blockButton.GetComponent<Image>().color = Color.red;
        }
        // This check has no +1. It turns off melee buttons that CheckButtonStatus may have just
        // turned on, so it depends on Start calling that method first.
        if (GameConstants.selectedLevel == firingLevel)
        {

            punchButton.SetActive(false);
            jumpButton.SetActive(false);
            rollButton.SetActive(false);
            blockButton.SetActive(false);
            firingButton.GetComponent<TransitionScale>().enabled = true;
            firingButton.GetComponent<Image>().color = Color.red;
        }

    }

    public void CheckButtonStatus()
    {
        // The test is strictly greater, so a button keeps its scene state on its own unlock level
        // and on every earlier level. This method only ever turns buttons on.
        if (GameConstants.selectedLevel > punchButtonLevel)
        {
            punchButton.SetActive(true);
        }
        if (GameConstants.selectedLevel > jumpButtonLevel)
        {
            jumpButton.SetActive(true);
        }
        if (GameConstants.selectedLevel > rollButtonLevel)
        {
            rollButton.SetActive(true);
        }
        if (GameConstants.selectedLevel > blockButtonLevel)
        {
            blockButton.SetActive(true);
        }
        // This runs after the block check, so on the health level it overrides that activation and
        // hides the block button.
        if (GameConstants.selectedLevel == healthLevel)
        {
            blockButton.SetActive(false);
            buttonText.transform.parent.gameObject.SetActive(true);
            buttonText.text = "Pick up health and use when your health is low";
        }
    }


}
