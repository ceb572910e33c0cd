using UnityEngine;

/// <summary>
/// Static, so the value is shared by every instance in the scene.
/// </summary>
public class CameraSettings : MonoBehaviour {

	bool enter;
	bool exit=true;
	static bool flag=true;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider col){
	}



}
