/*
 * A trigger on the fall path reacts to the player in one of two ways, chosen by isWarning. A
 * warning zone makes gravity much stronger and offers the open-parachute button. The other zone
 * presses the parachute control itself and arms the player's landing check. That control is
 * released after 1.5 seconds. Friendly NPCs passing through also have their landing check armed.
 */
using UnityEngine;

public class CheckPlayerOpenParachute : MonoBehaviour {

	public GameObject leaveButton;
	public GameObject openParachute;
	public bool isWarning;
	public HudContol hudControl;

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	public void OnTriggerEnter(Collider col){

		if(col.gameObject.tag.Equals("Player") && isWarning){
			// Gravity is global, so this also affects every other Rigidbody until landing sets it
			// back.
			Physics.gravity = new Vector3(0, -700f, 0);	
            leaveButton.SetActive(false);
            openParachute.SetActive(true);
			// The landing check is only enabled here; with flag still true, a collision does not
			// yet count as landing.
			GameObject.FindGameObjectWithTag("Player").GetComponent<CheckPlayerOnGround>().enabled = true;
		}

		if(col.gameObject.tag.Equals("Player") && !isWarning){
			leaveButton.SetActive(false);
			openParachute.SetActive(false);
			hudControl.OnParachuteDown();
			GameObject.FindGameObjectWithTag("Player").GetComponent<CheckPlayerOnGround>().enabled = true;
			// Clearing flag arms CheckPlayerOnGround, so the next collision runs its landing
			// sequence.
			GameObject.FindGameObjectWithTag("Player").GetComponent<CheckPlayerOnGround>().flag = false;
			Invoke("ParachuteOff",1.5f);
		}
		// Any NPC must carry an AiController for this check.
		if(col.gameObject.tag.Equals("NPC") && !col.gameObject.GetComponent<AiController>().isEnemy){
			col.gameObject.GetComponent<CheckPlayerOnGround>().enabled = true;
			col.gameObject.GetComponent<CheckPlayerOnGround>().flag=false;
		}
	}

	public void ParachuteOff(){
		hudControl.OnParachuteUp();
		
	}
}
