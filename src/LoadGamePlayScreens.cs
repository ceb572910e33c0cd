using UnityEngine;

public class LoadGamePlayScreens : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Clears the menu stack when the gameplay scene starts.
		MenuManager.Instance.ClearMenuStack ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
