using UnityEngine;
using UnityEngine.SceneManagement;

public class Mainmenus : MonoBehaviour {

	public void onStart () {
		// The scene must be registered in the build settings under this exact name.
		SceneManager.LoadScene ("Photon");

	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
