/*
 * Keeps the gun's firing sound playing but muted from Start, unmutes it when StartFiring starts
 * enemy fire, and disables and mutes it once the Stats health falls below 1.
 */
using UnityEngine;
using JalriTec;

public class EnemyWithGun : MonoBehaviour
{
	public FireController fireController;

	Stats enemyHealth;

	// Use this for initialization
	void Start ()
	{
		enemyHealth = GetComponent<Stats>();
		fireController.firingSound.mute = true;
		fireController.firingSound.Play();
	}

	public void StartFiring ()
	{
		fireController.EnemyFiring ();
		fireController.firingSound.mute = false;
	}	

	// Update is called once per frame
	void Update ()
	{
		if(enemyHealth.health < 1){
			fireController.firingSound.enabled = false;
			fireController.firingSound.mute = true;
		}
	}
}
