/*
 * Reacts to trigger contacts on the plane's boarding area. A heliEnter contact shows the leave
 * button. A fallPlayer contact drops the player once, and one second later it releases the glide
 * button through Temp.
 */
using UnityEngine;

public class CheckPlanEnterInEnvRadius : MonoBehaviour {

	public GameObject leavePlanButton;
	public PlayerFallInEnvironment playerFallInEnv;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider col){
		if(col.gameObject.tag.Equals("heliEnter")){
			leavePlanButton.SetActive(true);
		}
		if(col.gameObject.tag.Equals("fallPlayer")){
			// ifPlayerNotFall becomes true inside FallPlayer, so later fallPlayer contacts do
			// nothing.
			if(!playerFallInEnv.ifPlayerNotFall){
				leavePlanButton.SetActive(false);
				playerFallInEnv.FallPlayer();
				Invoke("Temp",1f);
			}
		}
	}

	public void Temp(){
		playerFallInEnv.FallButtonUp();
	}
}
