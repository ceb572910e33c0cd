/*
 * Pushes its object forward in local space by speed units each physics step.
 */
using UnityEngine;

public class MovePlane : MonoBehaviour {

	public float speed=1f;

	void Start () {
	}

	void FixedUpdate () {
		MovePlan();
	}

	public void MovePlan(){
		transform.Translate(Vector3.forward*speed);
	}
}
