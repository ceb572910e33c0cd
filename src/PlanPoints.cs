/*
 * Holds Transforms, set in the Inspector, used as points.
 */
using UnityEngine;

public class PlanPoints : MonoBehaviour {
	public Transform [] points;
}
