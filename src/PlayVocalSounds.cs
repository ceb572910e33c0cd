using UnityEngine;

public class PlayVocalSounds : MonoBehaviour {

	public AudioSource playerBlastSource;
	public AudioClip[] PlayerBlastClips;
	// Use this for initialization
	void Start () {
		Invoke("PlayBlastSound",1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayBlastSound(){
		
		// Index 0 to 4, so PlayerBlastClips needs at least five clips.
		int rand = Random.Range(0, 5);
		playerBlastSource.PlayOneShot(PlayerBlastClips[rand]);
	}
}
