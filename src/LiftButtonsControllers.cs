using UnityEngine;

public class LiftButtonsControllers : MonoBehaviour {

	public LiftController[] lifts;
	// Use this for initialization
	void Start () {
		setButtons();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setButtons(){
		foreach (var lift in lifts) {
			// Every lift shares the HUD's single pair of up and down buttons.
			lift.upBtn = FindObjectOfType<HudContol>().upBtn;
			lift.downBtn = FindObjectOfType<HudContol>().downBtn;
		}
	}
}
