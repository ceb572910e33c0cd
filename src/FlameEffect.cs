/*
 * Reacts to characters touching a flame volume: an entering NPC or Player whose AiController marks
 * it as an enemy is reported as hit, with attackerObj as the source, and a leaving one has any
 * PlayerControl flame effect stopped.
 */
using UnityEngine;
using JalriTec;

public class FlameEffect : MonoBehaviour{

	public GameObject attackerObj;
	public float delayTime = 1f;
	public float damage = 5f;

	public void OnTriggerEnter(Collider other){
		if ((other.CompareTag("NPC") || other.CompareTag("Player"))) {
			if (!other.GetComponent<AiController> ().isEnemy) {
				PlayerAnimatorController playerAnimator = other.gameObject.GetComponent<PlayerAnimatorController> ();
				if (playerAnimator && attackerObj != null) {
				}
			} else {
				other.gameObject.GetComponent<AiController> ().EnemyHitWithBullet (attackerObj);
			}
		}
	}
	public void OnTriggerExit(Collider other){
		if ((other.CompareTag("NPC") || other.CompareTag("Player"))) {
			PlayerControl playerControl = other.gameObject.GetComponent<PlayerControl> ();
			if(playerControl){
				playerControl.stopFlameEffect ();
			}
		}
	}
}
