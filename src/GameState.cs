using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameState : MonoBehaviour
{
    public Text loadingLabel;
    private float endTime;
    // Use this for initialization
    void Start()
    {
        Invoke("LoadMenuScene", 5);//5 s thereafter load menu scene
        endTime = Time.time + 5;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts from 0 when the scene starts to 100 at endTime, 5 s later.
        loadingLabel.text = string.Format("Loading {0} %", Mathf.RoundToInt((1 - (endTime - Time.time) / 5) * 100));
    }

    void LoadMenuScene()
    {
        SceneManager.LoadScene("Menu");
    }
}
