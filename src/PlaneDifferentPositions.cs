/*
 * Puts the plan object on a random position marker, copying that marker's position and rotation,
 * and switches on the marker's entry collider.
 */
using UnityEngine;

public class PlaneDifferentPositions : MonoBehaviour {
	public PlanDifferentPositionTriggers[] planPositions;
	public GameObject plan;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MovePlanToPosition(){
		// The int overload excludes the maximum, so three markers give index 0, 1 or 2.
		int randomPosition = Random.Range(0, planPositions.Length);
		planPositions [randomPosition].planEntryCollider.SetActive(true);
		plan.transform.position = planPositions [randomPosition].gameObject.transform.position;
		plan.transform.rotation = planPositions [randomPosition].gameObject.transform.rotation;
	}
}
