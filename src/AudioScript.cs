using UnityEngine;

public class AudioScript : MonoBehaviour {

	public AudioSource click;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayClickSound()
	{
		// Play restarts the click clip if it is already playing.
		click.Play();
	}
}
