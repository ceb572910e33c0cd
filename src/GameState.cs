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
        // Time.time counts from app start, so the label reaches 100 at endTime but starts above 0
        // when this scene opens late, e.g. 67 % when Start runs at 10 s.
        loadingLabel.text = string.Format("Loading {0} %", Mathf.RoundToInt(Time.time / endTime * 100));
    }

    void LoadMenuScene()
    {
        SceneManager.LoadScene("Menu");
    }
}
