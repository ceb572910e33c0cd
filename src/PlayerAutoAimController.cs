/*
 * Keeps a list of living NPCs inside its trigger. It locks onto the one with the most health and
 * shows a crosshair child on it. While the player is firing, it turns the player to face that
 * target. A target that leaves range or whose health reaches 0 loses its crosshair and is dropped.
 * A new one is then picked on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Utility;
using JalriTec;

public class PlayerAutoAimController : MonoBehaviour {
	public List<GameObject> enemiesInPlayerRange;
	GameObject enemyTarget;
	public GameObject player;

	// Use this for initialization
	void Start () {
		// The list is created fresh here, so anything set in the inspector is discarded.
		enemiesInPlayerRange=new List<GameObject>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if(enemyTarget==null){
			SetPlayerTarget();
		}
		else if(enemyTarget.GetComponent<Stats>().health==0 && enemiesInPlayerRange.Contains(enemyTarget)){
			DisableCrossHair(enemyTarget);
			enemiesInPlayerRange.Remove(enemyTarget);
			enemyTarget=null;
		}
		// Turning happens only while the global firing input is active.
		if(InputManager.IsFiring && enemyTarget!=null){
			PlayerLookAtTarget();
		}
	}

	public void ShowCrossHair(GameObject enemy){
		// Each NPC must have a child named crosshair, or Find returns null here.
		enemy.transform.Find("crosshair").gameObject.SetActive(true);
	}
	public void DisableCrossHair(GameObject enemy){
		enemy.transform.Find("crosshair").gameObject.SetActive(false);
	}

	public void PlayerLookAtTarget(){
		player.transform.LookAt(enemyTarget.transform);
	}

	public void SetPlayerTarget(){
		if(enemiesInPlayerRange.Count>0 && enemyTarget==null){
			if(enemyTarget==null){
				SearchForEnemyWithHealth();
			}
			if(enemyTarget==null){
				SearchForEnemyWithHealth();
			}
		}
	}

	public void SearchForLivePlayer(){
		foreach(GameObject enemy in enemiesInPlayerRange){
			if(!enemy.GetComponent<NPCScript>().isEnemy){
				enemyTarget=enemy;
				ShowCrossHair(enemyTarget);
			}
		}
	}

	public void SearchForEnemyWithHealth(){
		// Starting the threshold at 1 skips enemies with health of 1 or less. Example: healths 50,
		// 80, 80 pick the first 80, because ties do not replace the current pick.
		float health=1;
		GameObject selectedTarget=null;
		foreach(GameObject enemy in enemiesInPlayerRange){
			if(enemy!=null && enemy.GetComponent<Stats>().health>health){
				health=enemy.GetComponent<Stats>().health;
				selectedTarget=enemy;
			}
		}
		if(selectedTarget!=null){
			enemyTarget=selectedTarget;
			ShowCrossHair(enemyTarget);
		}
	}

	public void OnTriggerEnter(Collider col){
		if(col.gameObject.tag.Equals("NPC") && !enemiesInPlayerRange.Contains(col.gameObject)
			&& col.gameObject.GetComponent<Stats>().health>0){
			enemiesInPlayerRange.Add(col.gameObject);
		}

	}

	public void OnTriggerExit(Collider col){
		if(col.gameObject.tag.Equals("NPC") && enemiesInPlayerRange.Contains(col.gameObject)){
			// A target that leaves loses its crosshair before it is removed from the list, so no
			// stale marker stays on screen.
			if(enemyTarget==col.gameObject){
				DisableCrossHair(enemyTarget);
				enemyTarget=null;
			}
			enemiesInPlayerRange.Remove(col.gameObject);		
		}
	}
}
