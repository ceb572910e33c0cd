/*
 * Runs a bot's chase-and-attack behaviour each frame and handles damage and death for either a bot
 * or a player. Update calls CheckState only when isEnemy is set. The Chase state walks toward the
 * target along a NavMesh path and calls CheckPlayerRange, which switches the animator between
 * strafing and attacking. Animation events drive the attack cycle: AttackHitEvent sphere-casts for
 * players, and AttackComboEndEvent releases the attack lock half a second later. The hit handlers
 * subtract from botStats.health and rescale healthUI by health over the value captured in Start.
 * At zero health they set isDead, start the ragdoll and disable this component; a bot reports its
 * death through BotBehaviorController and a Photon RPC online, or OffLineBotController offline,
 * and a player reports through pl_Controller.
 */
using UnityEngine;
using System.Collections;
using JalriTec;
using UnityEngine.AI;
using System.Collections.Generic;

public class AiController : MonoBehaviour {

	public Rigidbody botRigidBody;
	public GameObject target;
	public Animator botAnim;

	public bool isAttacking;
	/// <summary>
	/// Drives the animator's "pForward" float: 0 in Idle and when an attack starts, 1 while
	/// following a path in Chase.
	/// </summary>
	private float forwardValue;
	public float attackTimer;

	/// <summary>
	/// Selects what CheckState runs. OnTriggerEnter sets it to Chase when a "Player"-tagged
	/// collider enters, and ChangeState can set any value.
	/// </summary>
	public 	BotState botState = BotState.Idle;

	public HealthUI healthUI; 
	public Stats botStats;
	public RagdollManager ragDoll;
	public bool isEnemy;
	
	/// <summary>
	/// These split the distance to the target into bands. Under 1.5 starts an attack, and between
	/// 1.5 and 10 strafes. At 10 or more, and at exactly 1.5, the animator bools are left as they
	/// were; for example, at 5 units Strafe becomes true and Attack1 false.
	/// </summary>
	private float strafeDistance = 10f, attackDisatnce = 1.5f;
	public float attackTimerTarget=1;

	// Reference to the player controller..
	public PlayerController pl_Controller;

	public AudioManagerGAME m_AudioMan;

	public bool isDead;
	public float jumpPower = 8;

	public bl_MiniMapItem mapItem;	

	/// <summary>
	/// Denominator of the health-bar ratio. It is overwritten in Start with botStats.health, so a
	/// bot spawned at 150 health shows 0.5 at 75.
	/// </summary>
	int initialHealth = 100;

	public CharacterRenderInCamera characterRenderInCam;
	/// <summary>
	/// Read once a second by BotOutSideStorm; while it is false the bot loses 5 health per tick.
	/// </summary>
	public bool isBotInRadius = true;
	public enum BotState{
		None=0,
		Idle=1,
		Chase=2,
		Return=3,
	};

	

	/// <summary>
	/// The storm coroutine only runs for enemies. If no target was assigned, the first object
	/// tagged "Player" is used, and ChaseState and CheckPlayerRange rely on it being non-null.
	/// </summary>
	void Start () {
		if(isEnemy)
		{
			StartCoroutine(BotOutSideStorm());
		}


		initialHealth = botStats.health;
		if(target == null){
			target = GameObject.FindGameObjectWithTag("Player");
		}
	}

	void Update () {
		if (isEnemy)
		{
			CheckState();
		}
    }


	/// <summary>
	/// Runs the new state's handler at once instead of waiting for the next Update, and does so
	/// even when isEnemy is false.
	/// </summary>
	public void ChangeState(BotState bot_State){
		botState = bot_State;
		CheckState();
	}


	/// <summary>
	/// On a player (isEnemy false), a hit is ignored while its PlayerAnimatorController reports
	/// block. hitType picks the animator state, e.g. 2 crossfades to "TakeHit2" with zero
	/// transition time.
	/// </summary>
	public void GetHit(int hitType, float damage, GameObject attacker){
		if(!isEnemy && this.GetComponent<PlayerAnimatorController> ().block)
			return;
		string hitAnimType = null;
		hitAnimType = "TakeHit" + hitType;
		botAnim.CrossFade(hitAnimType, 0);
		CheckHealth (damage, attacker);
	}





	/// <summary>
	/// None, and any value without a case, fall to the default branch and do nothing.
	/// </summary>
	public void CheckState(){

		switch (botState) {
			case BotState.Idle:
				IdleState();
				break;
			case BotState.Chase:
				ChaseState();
				break;
			case BotState.Return:
				ReturnState();
				break;
			default:
				break;
		}
	}

	public void IdleState(){
		forwardValue = 0;
		botAnim.SetFloat("pForward", forwardValue);
	}

	/// <summary>
	/// Levels 2 and 4 skip chasing entirely. The path is recomputed every frame over all NavMesh
	/// areas (mask -1). corners[0] is the bot's own position, so corners[1] is the next waypoint.
	/// With fewer than two corners, velocity and animation are left untouched.
	/// </summary>
	public void ChaseState(){
		if(GameConstants.selectedLevel == 2 || GameConstants.selectedLevel == 4)
			return;
		CheckPlayerRange ();

		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(transform.position, target.transform.position, -1, path);

		if(path.corners.Length > 1){
			// Normalising makes the bot move at exactly 1 unit per second whatever the distance.
			// Assigning velocity replaces the previous velocity, including its vertical part.
			Vector3 botMagnitude = ((path.corners[1] - transform.position));
				botMagnitude.Normalize();
					botRigidBody.velocity = botMagnitude;

			transform.LookAt (path.corners[1]);

			forwardValue = 1;
			botAnim.SetFloat ("pForward", forwardValue);
		}		
	}

	public void AlertState(){

	}

	public void ReturnState(){

	}

	/// <summary>
	/// Called from ChaseState before the bot moves, so the attack and strafe bools are refreshed
	/// every chasing frame.
	/// </summary>
	public void CheckPlayerRange(){
		float targetLength = Vector3.Distance(transform.position, target.transform.position);

		if(targetLength < attackDisatnce){
			StartAttack();
		}

		if(targetLength < strafeDistance && targetLength > attackDisatnce){
			isAttacking = false;
			botAnim.SetBool(HashIDs.Attack1Bool, false);
			botAnim.SetBool(HashIDs.StrafeBool, true);
		}
	}

	/// <summary>
	/// The isAttacking guard stops the attack from restarting every frame while in range. It is
	/// cleared by Delay, or by CheckPlayerRange once the target moves into the strafe band.
	/// </summary>
	public void StartAttack(){
		if(!isAttacking){
			attackTimer = 0;
			isAttacking = true;
			forwardValue = 0;
			botAnim.SetBool(HashIDs.StrafeBool, false);
			botAnim.SetBool(HashIDs.Attack1Bool, true);
		}		
	}

	public void AttackStartEvent (AnimationEvent e){
		//Do Nothing
	}

	/// <summary>
	/// Only objects tagged "NPC" deal damage here. The ray starts at the bot and runs along world
	/// +Z. A sphere of radius 1 is swept 5 units against PlayerLayer, and each hit carrying a
	/// PlayerAnimatorController receives the event's int as hit type and its float as damage.
	/// </summary>
	public void AttackHitEvent (AnimationEvent e){
		if(this.gameObject.tag.Equals("NPC"))
		{
			int layermask = LayerMask.GetMask("PlayerLayer");
			RaycastHit[] hits;
			Ray ray = new Ray(transform.position, Vector3.forward);

			hits = Physics.SphereCastAll(ray, 1, 5 , layermask);
			for(int i = 0; i < hits.Length; i++){
				if(hits[i].collider.gameObject.GetComponent<PlayerAnimatorController>()){
					hits[i].collider.gameObject.GetComponent<PlayerAnimatorController>().GetHit(e.intParameter, e.floatParameter);


				}
			}
		}
	}

	/// <summary>
	/// The attack bool is cleared at once, but isAttacking only half a second later through Invoke
	/// by name, so StartAttack cannot restart during that window.
	/// </summary>
	public void AttackComboEndEvent (AnimationEvent e){
		Invoke("Delay", 0.5f);
		botAnim.SetBool(HashIDs.Attack1Bool, false);
	}

	public void Delay(){
		isAttacking = false;
	}

	/// <summary>
	/// Only entering changes state; leaving the trigger does not revert it.
	/// </summary>
	public void OnTriggerEnter(Collider col){
		if(col.tag.Equals("Player")){
			botState = BotState.Chase;
		}
	}



	/// <summary>
	/// Without a healthUI, no damage is applied at all.
	/// </summary>
	public void CheckHealth(float damage, GameObject attacker){

		if(healthUI == null)
			return;

		// This branch applies the damage; the else branch handles a hit on something at zero health
		// that has not died yet.
		if (botStats.health > 0)
		{
			GameUtils.CalculateDamage(botStats, damage);
			m_AudioMan.playAttackHitSound();
			if (botStats.health <= 0)
			{
				
				
				if (characterRenderInCam != null) {
					characterRenderInCam.enabled = false;
				}


				mapItem.HideItem();




				isDead = true;

				if (isEnemy)
				{
					// Online, the kill is announced by calling IncrementScoreBot on every client
					// through the attacker's PhotonView. The bot's own view ID is passed as JSON,
					// so the attacker needs a PhotonView.
					if(!GameConstants.isOffLineMode){
						GetComponent<BotBehaviorController>().iAmDied();
						

						PhotonView _phView = GetComponent<PhotonView>();
						if(_phView){
							PhotonView killerView = attacker.GetComponent<PhotonView>();
							string botId = JsonController.GetJSONFromObject(_phView.viewID);
							killerView.RPC("IncrementScoreBot", PhotonTargets.All, botId);

						}
					}else{
						GetComponent<OffLineBotController>().EnemyDeath();
					}

					// The animator is turned off before the ragdoll starts, and disabling this
					// component stops Update and the state machine.
					botAnim.enabled = false;
					ragDoll.startRagdoll();
					GetComponent<AiController>().enabled = false;
				}
				else
				{
					pl_Controller.PlayerDeath(attacker);
					botAnim.SetBool(HashIDs.Attack1Bool, false);
					ragDoll.startRagdoll();
					GetComponent<AiController>().enabled = false;
				}
			}

			// Health over the starting value; e.g. 40 left of 100 sets scaleX to 0.4.
			float currentHealth = ((float)botStats.health / (float)initialHealth);
			healthUI.scaleX = currentHealth;
		}

		else if (!isDead)
		{
			
			if (characterRenderInCam != null) {
				characterRenderInCam.enabled = false;
			}



			isDead = true;
			if (isEnemy)
			{
				if(!GameConstants.isOffLineMode){
					GetComponent<BotBehaviorController>().iAmDied();


					PhotonView _phView = GetComponent<PhotonView>();
					if(_phView){
						PhotonView killerView = attacker.GetComponent<PhotonView>();
						string botId = JsonController.GetJSONFromObject(_phView.viewID);
						killerView.RPC("IncrementScoreBot", PhotonTargets.All, botId);
					}
					mapItem.HideItem();
				}else{
					GetComponent<OffLineBotController>().EnemyDeath();
				}
				ragDoll.startRagdoll();
				GetComponent<AiController>().enabled = false;
				return;
			}

			pl_Controller.PlayerDeath(attacker);
			botAnim.SetBool(HashIDs.Attack1Bool, false);
			ragDoll.startRagdoll();
			GetComponent<AiController>().enabled = false;
		}
	}
	
	/// <summary>
	/// Ignored once isDead is set. Random.Range with ints excludes the upper bound, so the hit
	/// plays one of TakeHit0 to TakeHit3. Damage is a fixed 30, applied to the Stats component on
	/// this object. Online enemy kills also add one ONLINEKILLS achievement.
	/// </summary>
	public void EnemyHitWithBullet(GameObject attacker){
		if(!isDead){
			string hitAnimType = null;
			hitAnimType = "TakeHit";
			hitAnimType = hitAnimType + Random.Range(0 , 4);
			botAnim.CrossFade(hitAnimType, 0);
			GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 30);


			if (botStats.health <= 0)
			{
				if (characterRenderInCam != null) {
					characterRenderInCam.enabled = false;
				}

				mapItem.HideItem();
				isDead = true;

			
			
				if (!isEnemy)//Player
				{
					pl_Controller.PlayerDeath(attacker);
					botAnim.SetBool(HashIDs.Attack1Bool, false);
					ragDoll.startRagdoll();
					GetComponent<AiController>().enabled = false;
				}
				else {
					if(!GameConstants.isOffLineMode){
						GetComponent<BotBehaviorController>().iAmDied();


						PhotonView _phView = GetComponent<PhotonView>();
						if(_phView){
							PhotonView killerView = attacker.GetComponent<PhotonView>();
							string botId = JsonController.GetJSONFromObject(_phView.viewID);
							killerView.RPC("IncrementScoreBot", PhotonTargets.All, botId);
						}

						SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS ,1);
					}else{
						GetComponent<OffLineBotController>().EnemyDeath();
					}

					botAnim.enabled = false;
					ragDoll.startRagdoll();
					GetComponent<AiController>().enabled = false;
				}
			}
		
			m_AudioMan.playAttackHitSound ();
			float currentHealth = ((float)botStats.health / (float)initialHealth);
			healthUI.scaleX = currentHealth;
		}
	}

	/// <summary>
	/// Deals 100 damage and plays a hit animation even on a dead body. The !isDead check keeps the
	/// death sequence to a single run, while the health bar is updated on every call.
	/// </summary>
	public void EnemyHitWithRpg(GameObject attacker){
		string hitAnimType = null;
		hitAnimType = "TakeHit";
		hitAnimType = hitAnimType + Random.Range(0 , 4);
		botAnim.CrossFade(hitAnimType, 0);
		GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 100);

		if (botStats.health <= 0 && !isDead)
		{
			if (characterRenderInCam != null) {
				characterRenderInCam.enabled = false;
			}

			mapItem.HideItem();
			isDead = true;



			if (!isEnemy)//Player
			{
				pl_Controller.PlayerDeath(attacker);
				botAnim.SetBool(HashIDs.Attack1Bool, false);
				ragDoll.startRagdoll();
				GetComponent<AiController>().enabled = false;
			}
			else {
				if(!GameConstants.isOffLineMode){
					GetComponent<BotBehaviorController>().iAmDied();


					PhotonView _phView = GetComponent<PhotonView>();
					if(_phView){
						PhotonView killerView = attacker.GetComponent<PhotonView>();
						string botId = JsonController.GetJSONFromObject(_phView.viewID);
						killerView.RPC("IncrementScoreBot", PhotonTargets.All, botId);
					}

					SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS ,1);
				}else{
					GetComponent<OffLineBotController>().EnemyDeath();
				}

				botAnim.enabled = false;
				ragDoll.startRagdoll();
				GetComponent<AiController>().enabled = false;
			}
		}

		float currentHealth = ((float)botStats.health / (float)initialHealth);
		healthUI.scaleX = currentHealth;
	}

	/// <summary>
	/// Applies 100 damage without animation, death handling or a health-bar update.
	/// </summary>
	void gernadeDamage(){
		GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 100);
	}

	/// <summary>
	/// Same sequence as EnemyHitWithRpg: 100 damage, a death sequence guarded by isDead, then the
	/// bar refresh.
	/// </summary>
	public void EnemyHitWithGernade(GameObject attacker){
		string hitAnimType = null;
		hitAnimType = "TakeHit";
		hitAnimType = hitAnimType + Random.Range(0 , 4);
		botAnim.CrossFade(hitAnimType, 0);
		GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 100);

		if (botStats.health <= 0 && !isDead)
		{
			if (characterRenderInCam != null) {
				characterRenderInCam.enabled = false;
			}

			mapItem.HideItem();
			isDead = true;



			if (!isEnemy)//Player
			{
				pl_Controller.PlayerDeath(attacker);
				botAnim.SetBool(HashIDs.Attack1Bool, false);
				ragDoll.startRagdoll();
				GetComponent<AiController>().enabled = false;
			}
			else {
				if(!GameConstants.isOffLineMode){
					GetComponent<BotBehaviorController>().iAmDied();


					PhotonView _phView = GetComponent<PhotonView>();
					if(_phView){
						PhotonView killerView = attacker.GetComponent<PhotonView>();
						string botId = JsonController.GetJSONFromObject(_phView.viewID);
						killerView.RPC("IncrementScoreBot", PhotonTargets.All, botId);
					}

					SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS ,1);
				}else{
					GetComponent<OffLineBotController>().EnemyDeath();
				}

				botAnim.enabled = false;
				ragDoll.startRagdoll();
				GetComponent<AiController>().enabled = false;
			}
		}

		float currentHealth = ((float)botStats.health / (float)initialHealth);
		healthUI.scaleX = currentHealth;
	}


	/// <summary>
	/// Takes 5 health per call. On death it always goes through BotBehaviorController, never
	/// OffLineBotController, and it leaves the health bar unchanged.
	/// </summary>
	public void BotOutSideStormStartDamage(){
		GameUtils.EnemyBulletDamage(GetComponent<Stats>(), 5);
		if (botStats.health <= 0) {
			GetComponent<BotBehaviorController>().iAmDied();
			PhotonView _phView = GetComponent<PhotonView>();
			if(_phView){
			}

			mapItem.HideItem();
			isDead = true;
			ragDoll.startRagdoll();
			GetComponent<AiController>().enabled = false;
			return;
		}
	}

	/// <summary>
	/// Runs until the bot dies, checking once a second whether the bot is outside the safe radius.
	/// </summary>
	IEnumerator BotOutSideStorm()	{
		// Stops once isDead is set by any path. The radius is checked before the first wait, so
		// damage can land on the coroutine's first frame.
		while (!isDead)
		{
			if (!isBotInRadius)
			{
				BotOutSideStormStartDamage();
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
