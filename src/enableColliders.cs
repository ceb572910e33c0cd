/*
 * When the scene starts, goes through enableLevels. For each entry equal to the selected level, it
 * turns on the movement (collider1), punch (collider2) or firing (collider3) tutorial trigger,
 * unless that tutorial's saved preference already reads 1.
 */
using UnityEngine;

public class enableColliders : MonoBehaviour
{
    // enables the collider of the selected tutorial mission

    public GameObject collider1;
    public GameObject collider2;
    public GameObject collider3;

    public int[] enableLevels;
    // Use this for initialization
    void Start ()
    {
        // An empty enableLevels turns nothing on, and a repeated entry only reactivates the same
        // object.
        for(int i = 0; i < enableLevels.Length; i++)
        {
            // Movement is matched against the literal level 1, while punch and firing are compared
            // with GameConstants values; an entry that matches none of the three is ignored.
            if(enableLevels[i] == 1)
            {
                if(GameConstants.selectedLevel == enableLevels[i])
                {
                    if(PreferenceManager.getMovementTutorial() != 1)
                    {
                        collider1.SetActive(true);
                    }                    
                }
            }
            else if(enableLevels[i] == GameConstants.punchTutorial)
            {
                if (GameConstants.selectedLevel == enableLevels[i])
                {
                    if(PreferenceManager.getPunchTutorial() != 1)
                    {
                        collider2.SetActive(true);
                    }                    
                }
            }
            else if(enableLevels[i] == GameConstants.firingTutorial)
            {
                if (GameConstants.selectedLevel == enableLevels[i])
                {
                    if (PreferenceManager.getShootingTutorial() != 1)
                    {
                        collider3.SetActive(true);
                    }
                    
                }
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
