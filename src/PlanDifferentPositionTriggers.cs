/*
 * Marks one possible plane position and the collider object used there.
 */
using UnityEngine;
public class PlanDifferentPositionTriggers : MonoBehaviour {
	public GameObject planEntryCollider;

}
