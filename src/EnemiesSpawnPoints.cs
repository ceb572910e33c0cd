/*
 * Collects every Transform under this object, itself included, as spawn points.
 */
using UnityEngine;

public class EnemiesSpawnPoints : MonoBehaviour {
	public Transform[] points;

	void Start ()
	{
		GetAllSpawnPoints ();
	}

	public void GetAllSpawnPoints()
	{
		points = GetComponentsInChildren<Transform>();
	}
}
