using UnityEngine;

public class CheckEnemyInRange : MonoBehaviour {
	public PlayerAnimatorController playerAnimatorController;
	public void OnTriggerEnter(Collider col){
		// Keeps the first enemy as target; later ones are ignored until it is cleared.
		if(col.gameObject.tag.Equals("Enemy") && playerAnimatorController.botAiController == null){
			playerAnimatorController.botAiController = col.gameObject.transform.parent.GetComponent<AiController>();
		}
	}
	
	public void OnTriggerExit(Collider col){
		if(col.gameObject.tag.Equals("Enemy") || col.gameObject.tag.Equals("Player")){
			// Only the target's own collider leaving clears it; the target is kept once health is zero
			// or less.
			if(playerAnimatorController.botAiController != null && playerAnimatorController.PlayerStats.health > 0
				&& col.GetComponentInParent<AiController>() == playerAnimatorController.botAiController){
				playerAnimatorController.botAiController = null;
			}
		}
	}
}
