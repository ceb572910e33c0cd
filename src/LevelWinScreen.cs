using UnityEngine;
using UnityEngine.UI;
public class LevelWinScreen : MonoBehaviour
{
    public Text rank;
    public Text score;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows the values exactly as passed, with no formatting or range check.
    /// </summary>
    public void GameComplete(int pRank, int pScore)
    {
        rank.text = pRank.ToString();
        score.text = pScore.ToString();
    }
}
