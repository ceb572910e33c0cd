/*
 * Runs one landing sequence for a parachuting character. CheckPlayerOpenParachute enables it and
 * clears flag. The next collision then restores the HUD buttons, the on-ground animation and
 * ground movement, turns off air steering, hides the parachute and turns auto aim back on. For the
 * Player tag it also resets the follow camera to running distance and plays the fall sound, then a
 * blast sound a second later. TurnMeOff then disables the component and sets global gravity back
 * to -9.
 */
using UnityEngine;

public class CheckPlayerOnGround : MonoBehaviour {

	public PlayerMovementController playerControl;
	SmoothFollow2 smoothFollow;
    public GameObject parachute;
	public CheckPlayerOnGround playeronGround;
    public bool flag=true;
	public GameObject guidingArrow;
	public AudioSource playerBlastSource;
	public AudioClip[] PlayerBlastClips;
	public AudioSource playerFallSource;
	public GameObject autoAim;

	void Start () {
		smoothFollow=FindObjectOfType<SmoothFollow2>();
		playerControl=GetComponent<PlayerMovementController>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnCollisionEnter(Collision col){
        // flag is false only once CheckPlayerOpenParachute arms landing. Landing sets it back,
        // so landing runs once.
        if (flag == false)
        {
			FindObjectOfType<HudContol>().EnableButtons();
            GetComponent<Animator>().SetBool(JalriTec.HashIDs.OnGroundBool, true);
			playerControl.enabled=true;
			GetComponent<MovePlayerInAir>().enabled=false;

			// This lookup runs again here in case Start ran before a SmoothFollow2 existed in the
			// scene.
			if (smoothFollow==null) {
				smoothFollow=FindObjectOfType<SmoothFollow2>();
			}

			if(gameObject.tag.Equals("Player")){
				smoothFollow.distance=smoothFollow.runDistance;
				smoothFollow.RotationX=0f;
				smoothFollow.RotationY=0f;
				// A far clip of 80 undoes the 1000 that PlayerFallInEnvironment sets for the sky
				// view.
				Camera.main.farClipPlane=80f;

				playerFallSource.Play();
				Invoke("playBlastSound",1f);

				TurnMeOff();
			}

            parachute.SetActive(false);
			autoAim.SetActive(true);
			flag = true;
		}
		
	}

	public void playBlastSound(){

		// The integer Range excludes its maximum and yields 0 to 4, so PlayerBlastClips needs at
		// least five clips.
		int rand = Random.Range(0, 5);
		playerBlastSource.PlayOneShot(PlayerBlastClips[rand]);

	}

	public void TurnMeOff
	(){
		flag = true;
        playeronGround.enabled=false;
        // Physics.gravity is global. This replaces the -700 or -900 set during the jump and
        // parachute steps.
        Physics.gravity = new Vector3(0, -9f, 0);
	}
}
