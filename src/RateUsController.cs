using UnityEngine;

public class RateUsController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnYes()
    {
        // The market scheme opens this app's page in the Android store.
        Application.OpenURL("market://details?id=" + Application.identifier);
        SingeltonBase<MenuManager>.Instance.OnBack();
    }

    public void OnMayBe()
    {
        SingeltonBase<MenuManager>.Instance.OnBack();
    }

    public void OnDontShow()
    {
        SingeltonBase<MenuManager>.Instance.OnBack();
    }
}
