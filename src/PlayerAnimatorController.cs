/*
 * Turns the local player's input flags into animator parameters each frame and handles the
 * player's health. Update polls PlayerInputController in a fixed order (attack, block, dive, jump,
 * fire, dance), and each handler writes animator bools, so later handlers can undo earlier ones in
 * the same frame. Dance, running last, clears block, firing and attack. Jump starts a coroutine
 * that ramps JumpFloat down over several frames while pushing the rigidbody, and jumpFlag blocks a
 * second jump until it finishes. Melee hits go out through the AttackHitEvent animation event to
 * botAiController.GetHit. Incoming damage arrives through GetHit, confirmDeath and
 * stormEyeDecreaseHealth, which update the world health bar and the HUD bar's scale and colour,
 * and start the ragdoll at zero health.
 */
using UnityEngine;
using System.Collections;
using JalriTec;
using System.Collections.Generic;

public class PlayerAnimatorController : MonoBehaviour {

	public Animator playerAnim;
	public PlayerInputController inputController;
	public InventoryGunController gunController;
	public AmmoController ammoController;
	public bool gunTaken;

	private bool attack;
	/// <summary>
	/// Holds the animator's Attack1Bool as it stood when _attackCombo last read it.
	/// </summary>
	public bool isAttacking{ get; set;}

	/// <summary>
	/// Refreshed from input every frame; GetHit here and AiController.GetHit both ignore hits while
	/// it is true.
	/// </summary>
	public bool block;

	private bool jump;
	private bool dive;

	private bool fire;
	public bool isFiring{ get; set;}

	private bool dance;

	public Rigidbody m_Rigidbody;

	private const float k_Half = 0.5f;
	private float m_RunCycleLegOffset = 0.2f;
	public HealthUI healthUI;
	public AiController botAiController;

	public Stats PlayerStats;
	public RagdollManager ragDoll;
	/// <summary>
	/// Denominator of the health ratio. Unlike AiController, it is not taken from PlayerStats, so
	/// it stays at 100 unless set in the inspector.
	/// </summary>
	public int initialHealth = 100;
	/// <summary>
	/// Copied from the HUD image in Start. Its green and blue channels are later set to the health
	/// ratio minus 0.25, so at 60% health g = b = 0.35 and the bar turns toward red.
	/// </summary>
	private Color healthColour;

	public GameObject RayCastOrigin;
	public GameObject RayCastDirection;

	public Rigidbody attackSweepBody;

	// Reference to the player controller..
	public PlayerController pl_Controller;

	public AudioManagerGAME m_AudioMan;

	public bool jumpToTarget;
	public GameObject jumpToTargetCollider;
	public GameObject normalRangeCollider;
	public GameObject healthCanvas;


	public PlayerMovementController playerMovementController;

	public GameObject characterRenderInCam;

	/// <summary>
	/// Limits the player's owner to one random dance pick per press; it is reset once the dance
	/// input is released.
	/// </summary>
	bool isDanceMoveDone = false;
	// Use this for initialization
	void Start () {
		// Expects a HudContol in the scene; CheckHealth and the other health methods look it up
		// again on each call.
		healthColour = GameObject.FindObjectOfType<HudContol>().playerHealthImage.color;
	}
	
	// Update is called once per frame
	void Update () {
		onAttack();
		onBlock();
		onDive();
		onJump();
		onFire();
		onDance ();
	}

	/// <summary>
	/// Needs a PhotonView on this object. The owner picks a dance once per press, while tutorial
	/// mode bypasses the flag and picks again every frame the button is held. Random.Range(1, 5)
	/// yields 1 to 4, the same parameters the release branch clears.
	/// </summary>
	public void onDance(){
		dance = inputController.IsDance;
		if (dance) {
			playerAnim.SetBool(HashIDs.BlockBool1, false);
			playerAnim.SetBool(HashIDs.Firing, false);
			playerAnim.SetBool(HashIDs.Attack1Bool, false);	

			PhotonView _playerPV = GetComponent<PhotonView>();

			if(((_playerPV.isMine && !isDanceMoveDone) || GameConstants.isTutorialMode) ){
				SingeltonBase<GAManager>.Instance.LogDesignEvent("DanceButtonClicked");
				isDanceMoveDone=true;
				inputController.DanceNumber = Random.Range (1, 5);
			}			

			string danceName = "PlayerDance" + inputController.DanceNumber;
			playerAnim.SetBool(danceName, dance);	
		} else {

			// Clears PlayerDance1 to PlayerDance4. While moving forward or right, stopDance is
			// called once per loop pass.
			for(int i = 1 ; i < 5 ; i++)
			{
				if(playerMovementController.xAxis > 0f ||playerMovementController.yAxis >0 )
				{
					m_AudioMan.stopDance ();
				}

				playerAnim.SetBool("PlayerDance"+i,false);
				isDanceMoveDone=false;
			}
		}
	}

	public void onAttack(){
		attack = inputController.IsPunch;

		if(attack){
			m_AudioMan.stopDance ();
			playerAnim.SetBool(HashIDs.Firing, false);
			_attackCombo(attack);
		}
	}

	public void onBlock(){
		block = inputController.IsBlock;
		// Cleared before being set again, so releasing block drops the animation on the same
		// frame.
		playerAnim.SetBool(HashIDs.BlockBool1, false);
		
		if(block){	
			m_AudioMan.stopDance ();
			playerAnim.SetBool(HashIDs.Firing, false);
			playerAnim.SetBool(HashIDs.Attack1Bool, false);
			playerAnim.SetBool(HashIDs.BlockBool1, block);		
		}
	}

	public void onDive(){
		dive = inputController.IsDive;

		if (dive) {
			m_AudioMan.stopDance ();
			playerAnim.SetBool(HashIDs.DiveRollBool, true);
			playerAnim.SetBool(HashIDs.OnGroundBool, true);
		}else{
			playerAnim.SetBool(HashIDs.DiveRollBool, false);
		}
	}

	bool jumpFlag = false;

	/// <summary>
	/// The rise phase lowers JumpFloat from 10 by 0.3 per frame while it is above 5, which takes 17
	/// frames and ends near 4.9. After 0.1 s, the fall phase lowers it by 0.2 per frame to zero,
	/// about 25 frames, while forcing a downward velocity. Forward input adds 3 units per second of
	/// local forward motion in both phases. jumpFlag clears 0.5 s after landing.
	/// </summary>
	IEnumerator JumpPlayerMovement()
	{
		yield return new WaitForEndOfFrame ();
		float jumpValue = 10f;
		while (jumpValue > 5f) {
			
			if(playerMovementController.xAxis > 0f ||playerMovementController.yAxis >0 )
			{
				transform.Translate(Vector3.forward *3* Time.deltaTime);
			}
			playerAnim.SetFloat (HashIDs.JumpFloat, jumpValue);
			jumpValue -= 0.3f;
			yield return new WaitForEndOfFrame ();
		}
	
		yield return new WaitForSeconds (.1f);

		while (jumpValue > 0) {

			if(playerMovementController.xAxis > 0f ||playerMovementController.yAxis >0 )
			{
				transform.Translate(Vector3.forward *3* Time.deltaTime);
			}

			// Overwrites the whole velocity each frame, so any sideways motion comes only from the
			// Translate above.
			m_Rigidbody.velocity = new Vector3 (0, -6.5f, 0);
			playerAnim.SetFloat (HashIDs.JumpFloat, jumpValue);
			jumpValue -= 0.2f;
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (.5f);	
		jumpFlag = false;
	}

	public void onJump()
	{
		jump = inputController.IsJump;

		// The Jump bool is set only on the triggering frame; every later frame, including while
		// the button is held, resets it.
		if (jump && !jumpFlag) {
			jumpFlag = true;
			m_AudioMan.stopDance ();
			playerAnim.SetFloat (HashIDs.JumpFloat, 10f);
			playerAnim.SetBool(HashIDs.Jump, true);
			m_AudioMan.playJumpSound();
			m_Rigidbody.velocity = new Vector3 (0, 12, 0);

			StartCoroutine (JumpPlayerMovement ());

		} else {
			playerAnim.SetBool(HashIDs.Jump, false);
		}
	}

	//attack
	void _attackCombo(bool attack){
		// The animator is read before it is written, so on the first frame of a press isAttacking
		// still holds the previous value.
		isAttacking = playerAnim.GetBool (HashIDs.Attack1Bool);
		if (attack) {
			m_AudioMan.stopDance ();
			playerAnim.SetBool(HashIDs.Attack1Bool, attack);
		}else{
			isAttacking = false;
		}
	}

	/// <summary>
	/// Ends the combo when its animation finishes; if the punch input is still active, the next
	/// Update sets the bool again.
	/// </summary>
	public void AttackComboEndEvent (AnimationEvent e){
		playerAnim.SetBool(HashIDs.Attack1Bool, false);
	}

	void AttackStartEvent (AnimationEvent e){
		//Empty
	}

	/// <summary>
	/// Only lands when a bot is assigned and alive. With jumpToTarget, the player first lunges at
	/// the bot, then the event's int and float go to the bot as hit type and damage, with this
	/// object as attacker.
	/// </summary>
	void AttackHitEvent (AnimationEvent e){
		if(botAiController != null && !botAiController.isDead){

			if(jumpToTarget){
				enablejumpToTarget();
				
			}
			botAiController.GetHit(e.intParameter, e.floatParameter, gameObject);
		}
	}

	//Get Killed
	public void GetHit(int hitType, float damage){
		if(block)
			return;

		string hitAnimType = null;
		hitAnimType = "TakeHit" + hitType;
		playerAnim.CrossFade(hitAnimType, 0);
		CheckHealth (damage);
	}

	/// <summary>
	/// Does nothing without a healthUI. The HUD is looked up on every call, and the scale uses the
	/// ratio before the 0.25 colour offset.
	/// </summary>
	public void CheckHealth(float damage, GameObject attacker = null){
		if(healthUI == null)
			return;

		if (PlayerStats.health > 0)
		{
			GameUtils.CalculateDamage(PlayerStats, damage);
			m_AudioMan.playAttackHitSound();

			float currentHealth = ((float)PlayerStats.health / (float)initialHealth);
			healthUI.scaleX = currentHealth;
			Vector3 playerHealthVector = GameObject.FindObjectOfType<HudContol>().playerHealth.localScale;
			playerHealthVector.x = currentHealth;
			GameObject.FindObjectOfType<HudContol>().playerHealth.localScale = playerHealthVector;
			currentHealth -= 0.25f;
			healthColour.g = currentHealth;
			healthColour.b = currentHealth;
			GameObject.FindObjectOfType<HudContol>().playerHealthImage.color = healthColour;
		}

		// The hit that takes the health to zero, and any later one, ends the player's match.
		if (PlayerStats.health <= 0)
		{
			characterRenderInCam.SetActive (false);
			pl_Controller.death.Play();
			// Online, the death is credited to the attacker given, else to the bot that landed the
			// blow; offline it ends the match.
			if(!GameConstants.isOffLineMode){
				if(attacker != null){
					pl_Controller.PlayerDeath(attacker);
				}else if(botAiController!=null){
					pl_Controller.PlayerDeath(botAiController.gameObject);
				}
				
			}else{
				MainMenuManger mainMenu = GameObject.FindObjectOfType<MainMenuManger>();
				mainMenu.hud.SetActive(false);
				mainMenu.GameComplete();
			}
			
			playerAnim.enabled = false;
			ragDoll.startRagdoll();
		}
	}

	//Fire
	public void onFire(){
		fire = inputController.IsFiring;

		if (fire) {
			if (gunController.fireController != null) {
				if (gunController.fireController.gunReLoad < gunController.fireController.gunReloadTime) {

					if (fire) {
						if (ammoController.AmmoCount > 0 && HashIDs.Firing == Animator.StringToHash ("pFiring")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else if (ammoController.pistleAmmo > 0 && HashIDs.Firing == Animator.StringToHash ("pPistolFire")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else if (ammoController.CrossBowAmmo > 0 && HashIDs.Firing == Animator.StringToHash ("pCrossBow")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							Invoke ("CrossBowArrow", 0.1f);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else if (ammoController.GernadeAmmo > 0 && HashIDs.Firing == Animator.StringToHash ("pGernade")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else if (ammoController.RocketAmmo > 0 && HashIDs.Firing == Animator.StringToHash ("pRocketLauncher")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else if (ammoController.flameThrowerAmmoCount > 0 && HashIDs.Firing == Animator.StringToHash ("pFlameThrow")) {
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						} else {
							// Forcing fire to false here sends control into the !fire block below,
							// which turns firing status back off in the same frame.
							fire = false;
							playerAnim.SetBool (HashIDs.Firing, fire);
							playerAnim.SetBool ("isFiring", fire);
							gunController.firingStatus (true);
							playerAnim.SetBool (HashIDs.Attack1Bool, false);
							isFiring = true;
						}
					} else {
						playerAnim.SetBool ("isFiring", fire);
						playerAnim.SetBool (HashIDs.Firing, fire);
						gunController.firingStatus (false);
						isFiring = false;
						gunTaken = false;
					}
				} else {
					gunController.fireController.gunReLoad = 0;
				}
			}

			playerAnim.SetBool(HashIDs.BlockBool1, false);


			// attack holds the value read by onAttack earlier this frame, so a punch overrides
			// firing.
			if (attack)
			{
				playerAnim.SetBool(HashIDs.Firing, false);
				_attackCombo(attack);
			}
		}

		if(!fire){
			playerAnim.SetBool("isFiring", false);
			playerAnim.SetBool(HashIDs.Firing, false);
			gunController.firingStatus(false);
			gunTaken =false;
		}  

	}
	public void CrossBowArrow(){
		gunController.firingStatus(true);
	}

	//Dive
	public void OnDiveRollEndEvent(AnimationEvent e){
		//Empty
	}


	/// <summary>
	/// Only acts while health is above zero. It hides the camera render object and applies 100
	/// damage through the Stats on this object, but does not call pl_Controller.
	/// </summary>
	public void confirmDeath(){
		if (GetComponent<Stats>().health > 0)
		{
			characterRenderInCam.SetActive (false);
			GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 100);

			if (PlayerStats.health <= 0)
			{
				playerAnim.enabled = false;
				ragDoll.startRagdoll();
			}

			if (healthUI)
			{
				float currentHealth = ((float)PlayerStats.health / (float)initialHealth);
				healthUI.scaleX = currentHealth;
				Vector3 playerHealthVector = GameObject.FindObjectOfType<HudContol>().playerHealth.localScale;
				playerHealthVector.x = currentHealth;
				currentHealth -= 0.25f;
				healthColour.g = currentHealth;
				healthColour.b = currentHealth;
				GameObject.FindObjectOfType<HudContol>().playerHealth.localScale = playerHealthVector;
				GameObject.FindObjectOfType<HudContol>().playerHealthImage.color = healthColour;


			}
		}
	}


	/// <summary>
	/// Nothing here checks whether the player is already dead, so each call that leaves health at
	/// or below zero runs PlayerDeathStormEye, the ragdoll and GameComplete again. The health bar
	/// is refreshed whether or not the player died.
	/// </summary>
	public void stormEyeDecreaseHealth(float damage){
		GameUtils.EnemyBulletDamage(GetComponent<Stats>(), damage);



		if (PlayerStats.health <= 0)
		{
			pl_Controller.PlayerDeathStormEye();
			ragDoll.startRagdoll();

			MainMenuManger mainMenu = GameObject.FindObjectOfType<MainMenuManger>();
			mainMenu.hud.SetActive(false);
			mainMenu.GameComplete();
		}

		if (healthUI)
		{
			float currentHealth = ((float)PlayerStats.health / (float)initialHealth);
			healthUI.scaleX = currentHealth;
			Vector3 playerHealthVector = GameObject.FindObjectOfType<HudContol>().playerHealth.localScale;
			playerHealthVector.x = currentHealth;
			currentHealth -= 0.25f;
			healthColour.g = currentHealth;
			healthColour.b = currentHealth;
			GameObject.FindObjectOfType<HudContol>().playerHealth.localScale = playerHealthVector;
			GameObject.FindObjectOfType<HudContol>().playerHealthImage.color = healthColour;


		}

	}

	/// <summary>
	/// Turns toward the bot and tweens to where the bot stood at call time, over one second.
	/// </summary>
	public void enablejumpToTarget()
	{
		this.gameObject.transform.LookAt(botAiController.gameObject.transform.position);
		iTween.MoveTo(this.gameObject, botAiController.gameObject.transform.position, 1f);
	}
}
