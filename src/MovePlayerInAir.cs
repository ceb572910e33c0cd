/*
 * Steers a falling player from the joystick on each physics step. It pushes the Rigidbody with a
 * force built from the object's rotation and the stick input. Example: at identity rotation, the
 * x, y and z parts are 0, so a stick of (1, 0) gives a force of (-500, 0, 0).
 */
using UnityEngine;

public class MovePlayerInAir : MonoBehaviour {
	public Rigidbody playerRigidBody;
	public float joystickX;
	public float joystickY;
	public PlayerInputController inputController;

	// Use this for initialization
	void Start () {
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		Move();
	}

	public void Move(){
		joystickX=inputController.GetAxis("Horizontal");
		joystickY=inputController.GetAxis("Vertical");

		Vector3 rotationXyz = new Vector3(transform.rotation.x,transform.rotation.y,transform.rotation.z);

		Vector3 force = rotationXyz -  new Vector3(joystickX,0,joystickY);

		playerRigidBody.AddForce(force*500);

	}
}
