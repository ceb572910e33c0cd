/*
 * Shows which reward was just granted: +1000 when the purchase flag is set, otherwise +100 for a
 * watched ad, and clears whichever flag it used. The purchase wins when both are set. Thanks
 * slides the screen away and has MenuManager destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardScreenController : MonoBehaviour {

    public Text gemsText;
	// Use this for initialization
	void Start ()
    {
		if(PlayerPrefs.GetInt("GemsIAP")==1)
        {
            gemsText.text = "+1000";
            PlayerPrefs.SetInt("GemsIAP", 0);
        }
        else if(PlayerPrefs.GetInt("WatchAdd")==1)
        {
            gemsText.text = "+100";
            PlayerPrefs.SetInt("WatchAdd", 0);
        }        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void onThanks()
    {
        LeanTween.moveLocalX(gameObject, -1183f, 1);
        SingeltonBase<MenuManager>.Instance.DestroyRewardScreen();
    }
}
