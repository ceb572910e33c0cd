using UnityEngine;

public class LoadMenuScreens : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Clear first so character selection loads onto an empty stack.
		MenuManager.Instance.ClearMenuStack ();
		MenuManager.Instance.LoadMenu (MenuManager.MenuStates.CHARACTERSELECTION);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
