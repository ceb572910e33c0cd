using UnityEngine;

/// <summary>
/// With no animation to call back, it is destroyed at once; Destroy waits until frame end, so the
/// disabling below still runs.
/// </summary>
public class DestoryWithAnimation : MonoBehaviour {
	public TransitionMove2[] animations;
	public GameObject[] objectsToDisable;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayAnimation(){
		if(animations.Length == 0){
			DestoryOnAnimationComplete();
		}
		foreach(var character in objectsToDisable){
			character.SetActive(false);
		}
		foreach(var panel in animations){
			panel.playForward();
		}
	}

	public void DestoryOnAnimationComplete(){
		Destroy(gameObject);
	}
}
