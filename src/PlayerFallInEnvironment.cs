/*
 * Runs the boarding and skydive steps. StopPlayerMovement hides the HUD, freezes the player,
 * attaches it to the plane at the plane's origin and pulls the camera out for a sky view.
 * FallPlayer runs when CheckPlanEnterInEnvRadius reports the drop zone. It detaches the player,
 * gives it heavy global gravity, pulls the camera closer and presses glide. FallButtonUp releases
 * glide a second later.
 */
using UnityEngine;

public class PlayerFallInEnvironment : MonoBehaviour {
	public MovePlayerInAir movePlayerInAir;
	public JalriTec.TPCharacter tpCharacter;
	public PlayerMovementController playerControl;
	SmoothFollow2 smoothFollow;
	public GameObject playerObj;
	public Rigidbody playerRigidBody;
	public Animator playerAnimator;
	public HudContol hudControl;
	bool isGlide;
	public bool ifPlayerNotFall;
	public GameObject[] buttons;
	public GameObject joystick;
	public GameObject inventoryPanel;
	public GameObject playerFallInButton;
	public GameObject plane;
	public PlaneDifferentPositions planDifferentPositions;

	// Use this for initialization
	void Start () {
		// Stays false until FallPlayer runs. After that, the drop-zone trigger ignores further
		// contacts.
		ifPlayerNotFall = false;
		smoothFollow=FindObjectOfType<SmoothFollow2>();
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void DisableButtons(){
		Vector3 temp = inventoryPanel.transform.position;
		// The inventory panel is moved to y = -200 to hide it, not deactivated.
		temp.y=-200f;
		inventoryPanel.transform.position = temp;
		foreach (var item in buttons) {
			item.SetActive(false);	
		}
	}

	public void StopPlayerMovement(){
		DisableButtons();
		playerRigidBody.useGravity=false;
		// All position and rotation axes are frozen, so the player rides with its parent plane and
		// is not moved by physics.
		playerRigidBody.constraints = RigidbodyConstraints.FreezeRotationX| RigidbodyConstraints.FreezeRotationY |RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		planDifferentPositions.MovePlanToPosition();
		playerObj.transform.parent =plane.transform;
		// The x, y and z parts are all zeroed, so only the zero vector is used. This places the
		// player at the plane's local origin.
		Vector3 temppos = transform.position;
		temppos.x = 0f;
		temppos.y = 0f;
		temppos.z = 0f;
		playerObj.transform.localPosition = temppos;
		playerObj.transform.rotation = Quaternion.identity;
		plane.SetActive(true);
		smoothFollow=FindObjectOfType<SmoothFollow2>();
		Camera.main.farClipPlane=1000f;
		// The camera changes add up: a distance of 10 becomes 30 here and 15 after FallPlayer.
		// CheckPlayerOnGround sets it to runDistance on landing.
		smoothFollow.distance += 20f;
		smoothFollow.RotationX=30f;
		smoothFollow.RotationY=90f;
	}

	public void AllowPlayerMovement(){
		playerRigidBody.useGravity=true;
	}

	public void FallPlayer(){
		ifPlayerNotFall = true;
		// Gravity of -900 applies to every Rigidbody in the scene until landing sets it to -9.
		Physics.gravity = new Vector3(0, -900f, 0);	
		smoothFollow.distance -= 15f;
		smoothFollow.RotationX=40f;
		smoothFollow.RotationY=90f;
		Camera.main.farClipPlane=1000f;
		joystick.SetActive(true);
		// Position is freed so the player can fall, while rotation stays locked.
		playerRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |RigidbodyConstraints.FreezeRotationZ;
		playerRigidBody.useGravity=true;
		// Unparenting keeps the player's world position, so it drops from where the plane is.
		playerObj.transform.parent=null;
		hudControl.OnGlideDown();
		playerAnimator.SetBool(JalriTec.HashIDs.OnGroundBool, false);
		movePlayerInAir.enabled = true;
	}

	public void FallButtonUp(){
		hudControl.OnGlideUp();
		playerFallInButton.SetActive(false);
	}

	public void  PlayerOpenParachute (){
		hudControl.OnParachuteDown();
	}

	public void OpenParachuteButtonUp(){
		hudControl.OnParachuteUp();
	}
}
