/*
 * Runs a lift car that carries one rider between floor points with iTween. It opens and closes the
 * doors by scaling the door objects and shows or hides the floor buttons. Entering the trigger
 * records the rider's Rigidbody, tells its PlayerLiftController which lift it is in, and opens the
 * doors. OnUp and OnDown change currentFloor, parent the rider to parent so it moves with the car,
 * and tween to positions[currentFloor]. When the tween finishes it calls DoorOpen, which unparents
 * the rider and opens the doors. openDoors then starts CloseLiftDoor, which refreshes the buttons.
 * An entry must set PlayerRigidBody before OnUp, OnDown or DoorOpen runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LiftController : MonoBehaviour {

	public GameObject leftDoor;
	public GameObject rightDoor;
	public int LiftId;
	/// <summary>
	/// LiftButtonsControllers fills upBtn and downBtn from the HUD, so every lift shares the same
	/// two buttons.
	/// </summary>
	public GameObject upBtn;
	public GameObject downBtn;
	/// <summary>
	/// Index into positions, kept from 0 to FinalReachPoint, so positions needs FinalReachPoint + 1
	/// entries.
	/// </summary>
	public int currentFloor;
	public Transform[] positions;
	public GameObject lift;
	private Rigidbody PlayerRigidBody;
	public int FinalReachPoint;
	public GameObject parent;
	public BoxCollider liftCloseCollider;
	public BoxCollider doorCloseCol;
	private GameObject npcRider;
	public AudioSource liftUp;
	public AudioSource LiftOpen;
	public AudioSource LiftClose;
	bool riderInside=true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnUp(){
		if(currentFloor == FinalReachPoint){
			return;
		}
		// Example: with FinalReachPoint 3 and currentFloor 2, this makes 3, only the down button
		// shows, and the car tweens to positions[3] over 8 seconds.
		currentFloor += 1;
		setUpBtns();
		if(currentFloor >= 0 && currentFloor <= FinalReachPoint){
			// Passing true keeps the rider's world position while it becomes a child of the moving
			// car.
			PlayerRigidBody.gameObject.transform.SetParent(parent.gameObject.transform,true);
			// Stops only this lift's own tween, so another lift moving at the same time goes on.
			iTween.Stop(lift);
			liftUp.Play();
			iTween.MoveTo(lift,iTween.Hash("position",positions[currentFloor].position,"time",8,"oncomplete","DoorOpen","oncompletetarget",gameObject));
			
			// The rider is scaled to 1.5 only on upward trips, and DoorOpen sets the scale back to
			// 1.
			Vector3 temp=new Vector3(1.5f,1.5f,1.5f);
			PlayerRigidBody.gameObject.transform.localScale=temp;
		}
	}

	public void OnDown(){
		if(currentFloor == 0){
			return;
		}
		currentFloor -= 1;
		setUpBtns();
		if(currentFloor >= 0 && currentFloor <= FinalReachPoint){
			PlayerRigidBody.gameObject.transform.SetParent(parent.gameObject.transform,true);
			iTween.Stop(lift);
			liftUp.Play();
			iTween.MoveTo(lift,iTween.Hash("position",positions[currentFloor].position,"time",8,"oncomplete","DoorOpen","oncompletetarget",gameObject));
		}
	}

	public void DoorOpen(){
		Vector3 temp=new Vector3(1f,1f,1f);
		// The rider is unparented first, so the scale reset below applies in world terms again.
		PlayerRigidBody.gameObject.transform.SetParent(null,true);
		PlayerRigidBody.gameObject.transform.localScale=temp;
		
		StartCoroutine(openDoors());
	}

	public void OnTriggerEnter(Collider col){
		// riderInside marks something inside, and setUpBtns acts only while it is true.
		riderInside=true;
		if(col.gameObject.tag.Equals("Player") || col.gameObject.tag.Equals("NPC")){
			// Each Player or NPC that enters must carry a PlayerLiftController and a Rigidbody.
			col.gameObject.GetComponent<PlayerLiftController>().Lift=gameObject;
			PlayerRigidBody = col.gameObject.GetComponent<Rigidbody>();
			npcRider=null;
			if(col.gameObject.tag.Equals("NPC")){
				npcRider=col.gameObject;
				upBtn.SetActive(false);
				downBtn.SetActive(false);
			}
			// A door run still going (the doors closing) ends first, or the two would hold the doors
			// half open for good.
			StopAllCoroutines();
            StartCoroutine(openDoors());
		}
	}


    public void OnTriggerExit(Collider col)
    {
        // Only the player's exit hides the buttons and clears riderInside; an NPC leaving changes
        // nothing.
        if (col.gameObject.tag.Equals("Player"))
        {
            upBtn.SetActive(false);
            downBtn.SetActive(false);
            riderInside = false;
        }
    }

	public IEnumerator openDoors(){
		yield return new WaitForSeconds(0.3f);
		LiftOpen.Play();
		// Starting from a scale of 1.2, steps of 0.02 reach 0.1 after about 55 frames.
		while(leftDoor.transform.localScale.x >0.1f){
			yield return new WaitForEndOfFrame();
			Vector3 temp = leftDoor.transform.localScale;
			temp.x -= 0.02f;
			leftDoor.transform.localScale = temp;
			rightDoor.transform.localScale = temp;
		}
		// doorCloseCol is off only while the doors stand open.
		doorCloseCol.enabled=false;
		yield return new WaitForSeconds(1f);
		// CloseLiftDoor starts as its own coroutine, and StopAllCoroutines in OnTriggerEnter stops
		// it too.
		StartCoroutine(CloseLiftDoor());
	}

	public IEnumerator CloseLiftDoor(){
		yield return new WaitForSeconds(0.3f);
		setUpBtns();
		LiftClose.Play();
		// The doors grow back until they reach the 1.2 width, and then the closing collider is
		// enabled.
		while(leftDoor.transform.localScale.x < 1.2f){
			yield return new WaitForEndOfFrame();
			Vector3 temp = leftDoor.transform.localScale;
			temp.x += 0.02f;
			leftDoor.transform.localScale = temp;
			rightDoor.transform.localScale = temp;
		}
		doorCloseCol.enabled=true;
	}

	public void setUpBtns(){
		if(riderInside){
			// The buttons stay hidden while the last rider to enter is an NPC that still carries the
			// NPC tag.
			if(npcRider!=null && npcRider.gameObject.tag.Equals("NPC")){
				return;
			}
			if(currentFloor==0){
				downBtn.SetActive(false);
				upBtn.SetActive(true);
			}
			// With FinalReachPoint 0, both this check and the one above pass, and this one wins,
			// showing only the down button.
			if(currentFloor== FinalReachPoint){
				upBtn.SetActive(false);
				downBtn.SetActive(true);
			}
			if(currentFloor>0 && currentFloor<FinalReachPoint){
				upBtn.SetActive(true);
				downBtn.SetActive(true);
			}
		}
	}
}
