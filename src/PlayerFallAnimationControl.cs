using UnityEngine;

public class PlayerFallAnimationControl : MonoBehaviour {

	public PlayerInputController playerInputController;
	bool isGlide;
	bool isParachute;
	public Animator playerAnim;
	public GameObject parachute;
	public GameObject clouds;
	public AudioSource jumpSound;
	bool isFirstJump=true;
	public GameObject arrow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The animator's glide and parachute flags mirror input every frame.
		isGlide=playerInputController.IsGlide;
		playerAnim.SetBool("glide",isGlide);
		isParachute=playerInputController.IsParachute;
		playerAnim.SetBool("openParachute",isParachute);
	}

	public void OpenParachute(){
		// The parachute appears 0.7 seconds after this call.
		Invoke("OpenParachuteDelay",0.7f);
	}
	
	public void OpenParachuteDelay(){
		clouds.SetActive(false);
		parachute.SetActive(true);
	}

	public void PlayJumpSound(){
		// isFirstJump makes this run only once, and later calls do nothing.
		if(isFirstJump){
			arrow.SetActive(false);
			clouds.SetActive(true);
			jumpSound.Play();
			isFirstJump=false;
		}
		else{
			return;
		}
	}
}
