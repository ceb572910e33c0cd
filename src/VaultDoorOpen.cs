/*
 * Opens a vault when the player walks into its trigger. The player's openVault animation starts at
 * once. The lock turns from 5 seconds, in 30 steps of 1.5 degrees every 0.1 seconds, or 45 degrees
 * in about 3 seconds. The door swings from 8 seconds. A friendly NPC only plays the animation.
 */
using UnityEngine;
using System.Collections;

public class VaultDoorOpen : MonoBehaviour {

	public GameObject door;
	public Collider doorOpenCollider;
	public GameObject vaultLock;
	public AudioSource doorOpenSound;
	public AudioSource LockerOpenSound;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider col){
		if(col.gameObject.tag.Equals("Player")){
			col.gameObject.GetComponent<Animator>().SetTrigger("openVault");
			StartCoroutine(RotateVaultLock());
			StartCoroutine(OpenDoor());
			// The collider is disabled so a second entry cannot start the coroutines again.
			doorOpenCollider.enabled=false;
		}
		else if(col.gameObject.tag.Equals("NPC") && !col.gameObject.GetComponent<JalriTec.TPCharacter>().isEnemy){
			col.gameObject.GetComponent<Animator>().SetTrigger("openVault");
		}
	}

	public IEnumerator OpenDoor(){
		yield return new WaitForSeconds(8f);
		doorOpenSound.Play();
		// The door gains 1 degree per frame until its local y reaches 40. A door that starts at 40
		// or more does not move.
		for(;door.transform.localEulerAngles.y<40;){
			Vector3 temp = door.transform.localEulerAngles;
			temp.y+=1f;
			door.transform.localEulerAngles=temp;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
	}

	public IEnumerator RotateVaultLock(){
		yield return new WaitForSeconds(5f);
		LockerOpenSound.Play();
		for (int i = 0; i < 30; i++) {
			yield return new WaitForSeconds(0.1f);
			vaultLock.transform.Rotate(Vector3.forward * 1.5f);
		}
	}
}
