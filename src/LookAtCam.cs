using UnityEngine;

public class LookAtCam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Faces the main camera every frame, pitch included.
		gameObject.transform.LookAt(Camera.main.transform);
	}
}
