/*
 * Turns the Animator off while the mesh is seen by no camera and no object tagged NPC or Player is
 * in the trigger. It checks this every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterRenderInCamera : MonoBehaviour {
	public List<GameObject> enemiesInRange;
	public Renderer meshRender;
	public Animator animator;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		CheckRendering ();
	}

	public void CheckRendering(){
		// Either condition alone keeps it animating. For example, an off-screen mesh with one NPC
		// in range gives Count 1, so status is true.
		if (!meshRender.isVisible && enemiesInRange.Count == 0) {
			UpdateCharacterStatus (false);
		} else {
			UpdateCharacterStatus(true);
		}
	}

	public void UpdateCharacterStatus(bool status){
		animator.enabled = status;
	}

	public void OnTriggerEnter(Collider col){
		if(col.gameObject.tag.Equals("NPC") || col.gameObject.tag.Equals("Player")){
			// Contains keeps each object listed at most once.
			if(!enemiesInRange.Contains(col.gameObject)){
				enemiesInRange.Add(col.gameObject);
			}
		}
	}

	public void OnTriggerExit(Collider col){
		if(col.gameObject.tag.Equals("NPC") || col.gameObject.tag.Equals("Player")){
			if(enemiesInRange.Contains(col.gameObject)){
				enemiesInRange.Remove(col.gameObject);
			}
		}
	}
}
