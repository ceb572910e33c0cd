/*
 * Drives a top-down player character each frame: reads mouse and button input, turns the cursor
 * into a walkable ground point, and passes movement, dive-roll, block and facing decisions to the
 * PlayerTopDown component through control(). Attacks run as a combo that Update starts. Animation
 * events (AttackStartEvent, AttackHitEvent, AttackComboEndEvent) then advance or end it. Both
 * sides share the flags m_Attack_combo_started, m_BreakCombo, m_ChangeTarget and m_AttackStarted.
 * Targets are picked by a sphere cast along the attack direction, or failing that by angle among
 * the NPCs the NPCManager lists, and hits go out through each target's attacked method while
 * incoming hits arrive through this class's own attacked. initialize must succeed first: it wires
 * the ragdoll and trigger callbacks, captures the default equipment and sets m_Initialized, which
 * every entry point checks before doing anything.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.AI;


namespace JalriTec
{
	public class PlayerControlTopDown : MonoBehaviour, ICharacterProperties, IEquipable
	{
		[Tooltip("Attack collider and rigid body.")]
		public Rigidbody attackSweepBody;
		[Tooltip("Bone transforms on which to attach weapon object.")]
		public Transform Weapon;
		[Tooltip("Bone transforms on which to attach shield object.")]
		public Transform Shield;
		[Tooltip("Distance to target upon attack.")]
		public float distanceToTarget = 1.5f;
		[Tooltip("Reach of attack jump.")]
		public float attack_jump_distance = 10f;
		[Tooltip("Angle of attack.")]
		public float attackAngle = 45f;
		[Tooltip("Height from which character dies if falls.")]
		public float fallDieHeight = 10f;
		[Tooltip("Enable/disable jump to target on attack.")]
		public bool enableJumpToTarget = true;

		/// <summary>
		/// Source of health, attack speed, move speed, weapon reach and damage; setEquipment
		/// overwrites the last three.
		/// </summary>
		Stats m_Stats;

		public Stats stats { get { return m_Stats; } }

		Equipment m_Equipment;
		Equipment m_DefaultEquipment;
		RuntimeAnimatorController m_DefaultController;
		NPCManager m_NpcMan;
		/// <summary>
		/// Set by the target search and also by attacked, so whoever hits the player becomes the
		/// current target.
		/// </summary>
		ICharacterProperties m_PrimaryTargetNPC;
		Predefines m_Materials;
		PlayerTopDown m_Player;
		public TPCharacter character { get { return m_Player.character; } }
		AudioManagerGAME m_AudioMan;
		public AudioManagerGAME audioManager { get { return m_AudioMan; } }
		bool m_Initialized = false;
		/// <summary>
		/// Taken from the int parameter of AttackStartEvent and sent to targets as the hit type.
		/// </summary>
		int m_CurrentAttack = 0;
		/// <summary>
		/// Horizontal unit vector toward the primary target, refreshed by Update and by both target
		/// searches.
		/// </summary>
		Vector3 m_Direction2target;
		/// <summary>
		/// True from the first attack click until the combo ends or is broken; while true, movement
		/// input is zeroed and movement is disabled.
		/// </summary>
		bool m_Attack_combo_started = false;
		Vector3 m_PrevAttackDirection;

		
		/// <summary>
		/// True means the next AttackStartEvent ends the combo; a click during an attack clears it
		/// so the chain continues.
		/// </summary>
		bool m_BreakCombo = true;
		/// <summary>
		/// Raised when a new click points more than CHANGE_TARGET_ANGLE_BUFFER degrees away from
		/// the previous one; consumed by AttackStartEvent to re-run the target search.
		/// </summary>
		bool m_ChangeTarget = true;
		/// <summary>
		/// Double-click state for the right mouse button; see the timing block in Update.
		/// </summary>
		bool m_DoubleClick = false;
		float m_DoubleClickMaxTime = .25f;
		float m_DoubleClickCurTime = 0;
		int m_ClickCount = 0;
		Vector3 m_AttackDirection;

		/// <summary>
		/// NPCs caught by the sweep in AttackHitEvent; they get an attack-end notice and the list
		/// is cleared when the combo ends or breaks.
		/// </summary>
		List<ICharacterProperties> m_NpcsInRange = new List<ICharacterProperties>();

		public Vector3 position { get { return transform.position; } }

		/// <summary>
		/// Degrees between two attack clicks above which a new target is searched.
		/// </summary>
		const float CHANGE_TARGET_ANGLE_BUFFER = 30;

		/// <summary>
		/// Set by AttackStartEvent when the combo continues and cleared by AttackHitEvent, so each
		/// continued start allows exactly one hit pass.
		/// </summary>
		bool m_AttackStarted = false;

		/// <summary>
		/// Invoked by attacked when health reaches zero or below.
		/// </summary>
		public VoidFunc OnDeath;
		bool m_InCombat = false;
		public bool inCombat { get { return m_InCombat; } }

		public RagdollManager ragdoll { get { return m_Player.ragdoll; } }

		public bool diveRolling
		{
			get{ return m_Player.character.isDiving; }
		}

		/// <summary>
		/// Set by attacked when an unblocked hit lands; while set, Update delays dive-rolls, blocks
		/// side input and keeps the current facing.
		/// </summary>
		public bool takingHit { get; set; }



		public bool isDead
		{
			get
			{
				// Zero or negative health counts as dead.
				return m_Stats.health <= 0;
			}

		}




		void Start ()
		{
			this.initialize ();
		}



		/// <summary>
		/// Explicit interface member returning this component's transform.
		/// </summary>
		Transform ICharacterProperties.transform
		{
			get
			{
				return this.transform;
			}

		}


		void Update ()
		{
			// Without a successful initialize every reference below may be missing, so the frame
			// is skipped.
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}

			// Drops whatever is equipped and falls back to the default equipment captured in
			// initialize.
			if (Input.GetButtonDown ("Drop")) {
				this.setEquipment (null);
			} 

			// Ragdolled or blending back: no input is read and the player leaves combat.
			if (m_Player.ragdoll.state != RagdollManager.RagdollState.Animated) {
				m_InCombat = false;
				return;
			}

			// Right mouse button; it drives both the double-click count and the click-to-move
			// destination.
			bool attackDown = Input.GetMouseButtonDown(1);

			if (attackDown) {
				m_DoubleClick = false;
				m_DoubleClickCurTime = 0;
			}

			// Trace: a click at 0 s resets the timer and makes the count 1; a second click 0.2 s
			// later resets the timer again, the count becomes 2 and m_DoubleClick turns true; once
			// 0.25 s pass with no click the count drops back to 0.
			m_DoubleClickCurTime += Time.deltaTime;

			if (m_DoubleClickCurTime <= m_DoubleClickMaxTime) {
				if (attackDown) {
					++m_ClickCount;
				}

				if (m_ClickCount > 1) {
					m_DoubleClick = true;
				}
			} else {
				m_ClickCount = 0;
			}

			// Pushed every frame so a changed attack speed from equipment takes effect at once.
			m_Player.animator.SetFloat(HashIDs.AttackSpeedFloat, m_Stats.attack_speed);

			bool onLedge = m_Player.animator.GetBool(HashIDs.OnLedgeBool);

			// Flattened to the ground plane and normalized so it can be used as a facing and a
			// jump offset.
			if (m_PrimaryTargetNPC != null) {
				m_Direction2target = m_PrimaryTargetNPC.position - transform.position;
				m_Direction2target.y = 0;
				m_Direction2target.Normalize();
			}
	

			float horizontal = 0;
			float vertical = 0;	
			bool diveRoll = false;
			bool attack1 = false;
			bool block = false;
			bool doubleClick = false;
			bool control = false;
			bool sprint = false;
			// Null leaves facing to the character; it is only set when blocking or taking a hit.
			Vector3? forward = null;
			// Fallback when the cursor ray hits no walkable ground.
			Vector3 direction2cursor = this.transform.forward;
			
			
			// With input disabled all locals keep their neutral values, but control() is still
			// called below so the character stops.
			if (!m_Player.disableInput) {
				
				
				if (!m_Player) {
					Debug.LogError ("Cannot find player component. < " + this.ToString () + ">");
					return;
				}
				
				
				if (!m_Player.m_Camera) {
					Debug.LogError ("Cannont find m_Camera < " + this.ToString () + ">");
					return;
				}
				
				
				if (!m_Player.m_Camera.cameraComponent) {
					Debug.LogError ("Cannot find CameraComponent. < " + this.ToString () + ">");
					return;
				}


				Ray ray = m_Player.m_Camera.cameraComponent.ScreenPointToRay (Input.mousePosition);

				int mask = (int)m_Player.walkableTarrainMask; 

				RaycastHit hit;

				// A sphere of radius 0.4 with unlimited length, limited to walkable terrain and
				// ignoring triggers.
				if (Physics.SphereCast (ray, .4f, out hit, System.Single.MaxValue, mask, QueryTriggerInteraction.Ignore)) {

					Vector3 targetPoint = hit.point;

					NavMeshHit navMeshHit;

					// Snaps the hit to the nearest navmesh point at any distance; if none is found
					// the raw hit point is kept.
					if (NavMesh.SamplePosition (hit.point, out navMeshHit, System.Single.MaxValue, NavMesh.AllAreas)) {
						targetPoint = navMeshHit.position;
					}

					// Flattened and normalized, so the cursor direction never tilts the character.
					direction2cursor = targetPoint - this.transform.position;
					direction2cursor.y = 0;
					direction2cursor.Normalize ();

					// Right click also sets the walk destination, which is how click-to-move is
					// fed.
					if (Input.GetMouseButtonDown (1)) {
						m_Player.currentDestination = targetPoint;
					}
				}


				// On a ledge dive-roll, attack and block input is ignored.
				if (onLedge == false) {
					
					bool stayEngaged = true;
					
					// During a hit reaction a dive-roll is only accepted after 60 percent of the
					// current layer-0 state has played.
					if (takingHit) {
						float t = m_Player.animator.GetCurrentAnimatorStateInfo (0).normalizedTime;
						
						stayEngaged = t > .60f;
					}
					
					diveRoll = Input.GetButtonDown ("DiveRoll") && m_Player.character.moveMode != TPCharacter.MovingMode.Ledge && stayEngaged;
					attack1 = Input.GetButtonDown ("Fire1");
					block = Input.GetButton ("Block");
					
				}
				
				horizontal = Input.GetAxisRaw ("Horizontal");
				vertical = Input.GetAxisRaw ("Vertical");
				
				
				bool attackRelease = false;
				
				// Block and attack are handled only when no dive-roll is starting or running.
				if (!diveRoll && !m_Player.character.isDiving) {

					m_Player.animator.SetBool (HashIDs.BlockBool1, false);
					

					// Block stops the player even in the air, but only on the ground does it
					// cancel the combo and face the target.
					if (block) {
						
						if (m_Player.character.isOnGround) {

							m_BreakCombo = true;
							attackRelease = true;
							
							
							if (m_PrimaryTargetNPC != null) {
								forward = m_Direction2target;
							} 
						}


						m_Player.stop ();
					} 

					// Not blocking on the ground: the click is handled by the combo logic.
					if (attackRelease == false) {
					
						m_Player.animator.SetBool(HashIDs.BlockBool1, false);

						_attackCombo (attack1, direction2cursor);

					} else {

						// Raising the block bool and clearing the attack bool ends any running
						// combo.
						m_Player.animator.SetBool(HashIDs.BlockBool1, true);
						m_Player.animator.SetBool(HashIDs.Attack1Bool, false);
						m_BreakCombo = true;
						m_Attack_combo_started = false;
					}


				}

				// Movement stays off for the whole combo, and the destination is pinned to the
				// current spot so click-to-move does not resume toward an old point afterwards.
				m_Player.enableMove = ! m_Attack_combo_started;

				if (m_Attack_combo_started) {
					m_Player.currentDestination = transform.position;				
				}



				doubleClick = m_DoubleClick;

				
				if (m_Attack_combo_started) {
					horizontal = 0;
					vertical = 0;
				}


				// So whenever a ground block or a hit reaction is active, facing is held at the
				// current forward.
				if (attackRelease || takingHit) {
					forward = this.transform.forward;
				} 

			} // !m_Player.disableInput


			// Move speed comes from Stats every frame.
			m_Player.character.moveSpeedMultiplier = m_Stats.move_speed;


			// Triggers only get movement and Use input when the player is free to act.
			bool allowSideInput = !block && !(takingHit) && !m_Attack_combo_started;

			bool use = Input.GetButton ("Use");

			bool useTrigger = use && allowSideInput;

			if (m_Player.triggers)
				m_Player.triggers.update (horizontal, vertical, useTrigger, sprint, allowSideInput);
			
			// control and sprint are always false here; the cursor direction is passed even when
			// input is disabled.
			m_Player.control (horizontal, vertical, control, doubleClick, diveRoll, false, forward, direction2cursor);

			_fallToDeathCheck ();
			


			// Editor debug lines: red above the primary target, yellow above each NPC in range.
			if (m_PrimaryTargetNPC != null) {
				Debug.DrawLine (m_PrimaryTargetNPC.transform.position, m_PrimaryTargetNPC.transform.position + Vector3.up * 3, Color.red);
			}

			foreach (ICharacterProperties npc in m_NpcsInRange) {
				Debug.DrawLine (npc.transform.position, npc.transform.position + Vector3.up * 2.5f, Color.yellow);
			}

		}



		/// <summary>
		/// While the character has no forward input, the physics material is reset each contact
		/// frame and set to zero friction if any contact is tagged Player or NPC, so standing
		/// bodies slide off each other.
		/// </summary>
		void OnCollisionStay (Collision collision)
		{
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			
			}
			
			if (m_Player.character.forwardAmount == 0) {
				
				m_Player.character.overridePhysicMaterial (null);
				
				for (int i = 0; i < collision.contacts.Length; i++) {
				
					Collider col = collision.contacts[i].otherCollider;
				
					if (col.gameObject.tag == "Player" || col.gameObject.tag == "NPC") {
						m_Player.character.overridePhysicMaterial (m_Materials.zeroFrictionMaterial);
					}

				}

			}
		}
		
		
		/// <summary>
		/// Runs once; each failed lookup returns early and leaves m_Initialized false, so every
		/// guarded method logs and does nothing. Callbacks wired before the failure stay wired.
		/// PlayerTopDown is initialized first because the character, animator, ragdoll and camera
		/// are all read through it.
		/// </summary>
		public void initialize ()
		{
			if (m_Initialized)
				return;
			
			m_Player = this.GetComponent <PlayerTopDown> ();
			
			if (!m_Player) {
				Debug.LogError ("Cannot find component 'PlayerThirdPerson' < " + this.ToString () + ">");
				return;
			}
			
			m_Player.initialize ();

			m_Materials = m_Player.character.physicsMaterials;
			
			AudioManagerGAME audioMan = m_Player.character.audioManager;
			
			if (! audioMan) {
				
				Debug.LogError ("Cannot find component 'AudioManagerGAME' < " + this.ToString () + ">");
				
				return;
			}
			
			m_AudioMan = audioMan;
			
			m_Stats = GetComponent<Stats> ();
			
			if (!m_Stats) {
				
				Debug.LogError ("Cannot find 'Stats' component:  < " + this.ToString () + ">");
				
				return;
			}
			
			
			// On a ragdoll hit the character is frozen: no root motion or movement, zero velocity,
			// input off, kinematic, no collisions, capsule off. A full ragdoll also switches the
			// camera to follow the first ragdoll bone.
			m_Player.ragdoll.OnHit = () => {
				
				m_Player.character.simulateRootMotion = false;
				m_Player.character.disableMove = true;
				m_Player.character.rigidBody.velocity = Vector3.zero;
				m_Player.disableInput = true;
				m_Player.noLookIK ();
				m_Player.character.rigidBody.isKinematic = true;
				m_Player.character.rigidBody.detectCollisions = false;
				m_Player.character.capsule.enabled = false;					
									
					
				
				if (m_Player.ragdoll.isFullRagdoll) {
					m_Player.m_Camera.switchTargets (m_Player.ragdoll.RagdollBones [0], 1);
				}
			};
			
			// For a partial ragdoll that is not getting up, physics returns right away; otherwise
			// the locomotion floats are zeroed before the blend back.
			m_Player.ragdoll.OnStartTransition = () => {
				
				if (!m_Player.ragdoll.isFullRagdoll && !m_Player.ragdoll.isGettingUp) {
					m_Player.character.simulateRootMotion = true;
					
					m_Player.character.rigidBody.detectCollisions = true;
					m_Player.character.rigidBody.isKinematic = false;
					
					m_Player.character.capsule.enabled = true;
				} else {			
					
					m_Player.animator.SetFloat (HashIDs.ForwardFloat, 0);
					m_Player.animator.SetFloat (HashIDs.SideFloat, 0);
					
				}
				
			};
			
			
			// Undoes everything OnHit turned off and points the camera back at its own target.
			m_Player.ragdoll.LastEvent = () => {
				
				m_Player.character.simulateRootMotion = true;
				m_Player.character.disableMove = false;
				
				m_Player.disableInput = false;
				
				m_Player.character.rigidBody.isKinematic = false;
				m_Player.character.rigidBody.detectCollisions = true;

				m_Player.character.capsule.enabled = true;
				
				m_Player.m_Camera.switchTargets (m_Player.m_Camera.Target, 1);
			};
			
			// PlayerTopDown forwards incoming attacks and attack start and end notices to these
			// methods.
			m_Player.OnAttacked = attacked;

			m_Player.OnAttackEndNotify = attack_end_notify;

			m_Player.OnAttackStartNotify = attack_start_notify;
						
			if (m_Player.triggers) {
				
				// Entering a trigger action stops the player and turns off movement, leg IK and
				// input; look IK is turned off only when not on a ledge.
				m_Player.triggers.OnTriggerStart = () => {
					m_Player.stop ();
					m_Player.enableMove = false;
					
					
					if (m_Player.legsIK) {
						m_Player.legsIK.enabled = false;
					}
					
					m_Player.disableInput = true;
					
					bool onLedge = m_Player.animator.GetBool (HashIDs.OnLedgeBool);
					
					if (!onLedge) {
						
						m_Player.noLookIK ();
						
					} 
				};
				
				
				// On leaving a trigger the destination is reset to the ground point straight
				// below, so click-to-move does not walk back to an old target. Leg IK and strafing
				// mode return only when off a ledge.
				m_Player.triggers.OnTriggerEnd = () => {
					
					m_Player.stop ();
					
					Ray ray = new Ray (transform.position, Vector3.down);
					
					int mask = (int)m_Player.walkableTarrainMask;
					
					RaycastHit hit; 
					
					if (Physics.Raycast (ray, out hit, System.Single.MaxValue, mask)) {
						m_Player.currentDestination = hit.point;
					}
					
					m_Player.enableMove = true;
					
					bool onLedge = m_Player.animator.GetBool (HashIDs.OnLedgeBool);
					
					if (!onLedge) {
						
						if (m_Player.legsIK) {
							m_Player.legsIK.enabled = true;
						}
						
						if (m_Player.strafing) {
							m_Player.character.setMoveMode (TPCharacter.MovingMode.Strafe);
						}
					} 
					
					m_Player.disableInput = false;
					
				};
			}


			// Scene-wide lookup; the target search and the hit sweep both depend on it.
			m_NpcMan = GameObject.FindObjectOfType<NPCManager>(); 

			if (!m_NpcMan) {
				Debug.LogError ("Cannot find object of type 'NPCManager' < " + this.ToString () + ">");
				return;
			}


			m_DefaultController = m_Player.animator.runtimeAnimatorController;



			// The default equipment captures the starting controller, sounds, reach, attack speed
			// and damage. setEquipment(null) restores it.
			m_DefaultEquipment = new Equipment();
			m_DefaultEquipment.controller = m_Player.animator.runtimeAnimatorController;
			
			m_DefaultEquipment.attackSounds = audioMan.attack1Sounds;

			m_DefaultEquipment.attackHitSounds = audioMan.attackHitSounds;

			m_DefaultEquipment.blockSounds = audioMan.attackBlockSounds;

			m_DefaultEquipment.range = m_Stats.weapon_reach;

			m_DefaultEquipment.attack_speed = m_Stats.attack_speed;

			m_DefaultEquipment.damage = m_Stats.damage;


			
			// Only warnings, but setEquipment parents weapon and shield objects to these
			// transforms.
			if (!this.Weapon ) {
				Debug.LogWarning ("Weapon transform not assigned! < " + this.ToString () + ">");
				
			}
			
			if (!this.Shield) {
				Debug.LogWarning ("Shield transform not assigned! < " + this.ToString () + ">");
				
			}




			m_Initialized = true;

		}



		/// <summary>
		/// Clears the dive-roll flag, disables movement and breaks any running trigger before
		/// ragdolling, so neither resumes mid-fall.
		/// </summary>
		public void startRagdoll ()
		{
			
			
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;

			}

			
			m_Player.animator.SetBool (HashIDs.DiveRollBool, false);
			
			
			m_Player.enableMove = false;
			
			if (m_Player.triggers)
				m_Player.triggers.breakTrigger();
			
			m_Player.ragdoll.startRagdoll ();

		}



		/// <summary>
		/// Blends back to animation only while health is above zero; a dead player stays ragdolled.
		/// </summary>
		public void returnToMecanim ()
		{

			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;

			}
			

			if (m_Stats.health > 0) {
				
				m_Player.ragdoll.blendToMecanim ();
			}
		}


		/// <summary>
		/// Drops the current equipment one unit to the player's right, then applies eq, or the
		/// default equipment when eq is null. Its controller, sounds, reach, attack speed and
		/// damage replace the current ones.
		/// </summary>
		public void setEquipment (Equipment eq)
		{

			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;

			}


			if (m_Equipment) {

				Vector3 dropPosition = transform.position + transform.right;

				m_Equipment.drop (dropPosition);

			}

			if (eq == null) {
				eq = m_DefaultEquipment;
			}

			m_Equipment = eq;

			// Equipment without its own animator controller falls back to the default controller.
			if (eq.controller == null) { //NO Equipemnt
				m_Player.animator.runtimeAnimatorController = m_DefaultController;

			} else {

				m_Player.animator.runtimeAnimatorController = m_Equipment.controller;
			}

			AudioManagerGAME audioMan = m_Player.character.audioManager;

			audioMan.attack1Sounds = eq.attackSounds;

			audioMan.attackHitSounds = eq.attackHitSounds;

			audioMan.attackBlockSounds = eq.blockSounds;

			// Stats always carry the numbers of the equipped item, which the hit sweep and attack
			// speed read.
			m_Stats.weapon_reach = eq.range;

			m_Stats.attack_speed = eq.attack_speed;

			m_Stats.damage = eq.damage;


			// Parented to the bone, then snapped to the bone's exact position and rotation.
			if (eq.weapon) {
				
				eq.weapon.SetParent (Weapon, true);
				
				eq.weapon.position = Weapon.position;
				
				eq.weapon.rotation = Weapon.rotation;
				
			} 
			
			
			if (eq.shield) {
				
				eq.shield.SetParent (Shield, true);
				
				eq.shield.position = Shield.position;
				
				eq.shield.rotation = Shield.rotation;
				
			} 


		} //setEquipment



		/// <summary>
		/// Returns false without effect while dive-rolling or uninitialized, otherwise true. The
		/// attacker becomes the primary target and the player turns to face it. The animator's
		/// block bool decides the reaction and is written back through blocking for the attacker's
		/// sounds. State names are built from hitType, so 2 plays TakeHit2 or BlockHit2, falling
		/// back to state 0 when layer 0 lacks it. Damage is applied by GameUtils, then a death
		/// check may ragdoll and raise OnDeath.
		/// </summary>
		public bool attacked (ICharacterProperties attacker, int hitType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerObj)
		{
			
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return false;

			}


			if (diveRolling) {
				return false;
			}

			m_PrimaryTargetNPC = attacker;

			m_InCombat = true;
			
			Vector3 direction = attacker.stats.transform.position - this.transform.position;


			Vector3 forward = direction;
			// Height is dropped so the player turns only around the vertical axis.
			forward.y = 0;

			this.transform.rotation = Quaternion.LookRotation (forward);
			
			blocking = m_Player.animator.GetBool (HashIDs.BlockBool1);
			
			if (!blocking) {
				
				takingHit = true;
				
				string state = "TakeHit" + hitType;
				int hash = Animator.StringToHash (state);
				
				if (m_Player.animator.HasState (0, hash)) {
					// Zero transition time on layer 0 from normalized time 0 restarts the reaction
					// at once, even if the same state is already playing.
					m_Player.animator.CrossFade(hash, 0, 0, 0);
				} else {
					Debug.LogWarning ("state '" + state + "' dont exist");
					m_Player.animator.CrossFade("TakeHit0", 0, 0, 0);
				}
				
				
			} else {
				
				m_AudioMan.playAttackBlockSound();
				
				string state = "BlockHit" + hitType;
				int hash = Animator.StringToHash (state);
				
				if (m_Player.animator.HasState (0, hash)) {
					m_Player.animator.CrossFade(hash, 0, 0, 0);
				} else {
					Debug.LogWarning ("state '" + state + "' dont exist");
					m_Player.animator.CrossFade("BlockHit0", 0, 0, 0);
				}
				
			}
			
			GameUtils.CalculateDamage (this, attacker, blocking, perHitAdditionalDamage);
			
			
			// Death leaves combat, ragdolls and notifies OnDeath listeners.
			if (m_Stats.health <= 0) {

				m_InCombat = false;
				
				m_Player.ragdoll.startRagdoll ();

				if (OnDeath != null) {
					OnDeath();
				}
				
				
			}
			
			return true;

		}//attacked



		/// <summary>
		/// Nothing to do when an attacker starts a swing.
		/// </summary>
		public void attack_start_notify (ICharacterProperties attacker, int attackType)
		{
		}



		/// <summary>
		/// An attacker's attack ending takes the player out of combat.
		/// </summary>
		public void attack_end_notify (ICharacterProperties attacker, int attackType)
		{	
			m_InCombat = false;
		}




		/// <summary>
		/// Acts only on an attack click while grounded. A click more than 30 degrees from the last
		/// one flags a retarget: with the previous click east and this one north-east, the angle is
		/// 45, so m_ChangeTarget is set. With no combo and no attack state running, a new target is
		/// picked, the old one is told the attack ended, and the combo starts, jumping to the
		/// target when enabled. Otherwise the click clears m_BreakCombo so the next
		/// AttackStartEvent continues the chain.
		/// </summary>
		void _attackCombo (bool attack, Vector3 direction2cursor)
		{
			if (!m_Player) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			
			if (!m_Player.character) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			if (!m_Player.character.audioManager) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			if (!m_Player.animator) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			bool inAttack = m_Player.animator.GetBool (HashIDs.Attack1Bool);
			
			
			
			if (attack && m_Player.character.isOnGround) {
				
				m_Player.stop ();
				
				
				m_AttackDirection = direction2cursor;
				
				float target_angle = Vector3.Angle (m_PrevAttackDirection, m_AttackDirection);
				
				if (target_angle > CHANGE_TARGET_ANGLE_BUFFER) {
					
					m_ChangeTarget = true;
				}
				
				
				
				m_PrevAttackDirection = m_AttackDirection;
				
				// Checked together with the attack bool so a click while the combo state is still
				// playing does not start a second combo.
				bool inComboState = m_Player.animator.GetCurrentAnimatorStateInfo (0).IsName ("AttackCombo");
				
				
				
				if (m_Attack_combo_started == false && inAttack == false && inComboState == false) {
					
					ICharacterProperties last = m_PrimaryTargetNPC;
					
					m_PrimaryTargetNPC = _getPrimaryTarget ();
					
					if (m_PrimaryTargetNPC != last) {
						// The previous target is released with attack type 1 only when the target
						// actually changed.
						if(last != null)
						last.attack_end_notify(this, 1);
					}
					
					m_BreakCombo = false;
					
					m_Player.character.turnTransformToDirection (m_AttackDirection);
					
					
					m_Player.animator.SetBool (HashIDs.Attack1Bool, true);
					
					m_Attack_combo_started = true;
					
					
					if (m_PrimaryTargetNPC != null) {
						
						m_InCombat = true;

						if (enableJumpToTarget) {
							
							_jumpToTarget ();

						}
					}
					
					
				} else {
					
					m_BreakCombo = false;
				}
				
				
			} //AttackCombo



		} //_attackCombo



		/// <summary>
		/// Moves the player to 0.85 of distanceToTarget short of the target along
		/// m_Direction2target, facing it, over 0.135 seconds for both position and rotation. It
		/// relies on m_Direction2target being fresh from Update or the target search.
		/// </summary>
		void _jumpToTarget ()
		{
			if (!m_Player) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			
			if (m_PrimaryTargetNPC == null) {
				return;
			}

			Vector3 targetPos = m_PrimaryTargetNPC.position - (m_Direction2target  * (distanceToTarget * .85f));

			Quaternion targetRot = Quaternion.LookRotation (m_Direction2target);
			
			
			float time = .15f * .90f ;
			
			
			m_Player.character.lerpToTransform (targetPos, targetRot, time, time);
		}


		
		

		/// <summary>
		/// Two passes. First a sphere cast of capsule radius from the sweep body, started one
		/// radius ahead, along the attack direction and limited to NPCLayer: among NPCs that are
		/// animated and whose sweep path is clear, the nearest wins. If none, every active animated
		/// NPC the manager lists within reach and inside the attack cone is tested, and the
		/// smallest angle wins. The winner's direction is stored in m_Direction2target.
		/// </summary>
		NPCScript _getPrimaryTarget ()
		{

			if (!attackSweepBody) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return null;
			}
			
			if (!m_Player) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return null;
			}
			
			
			NPCScript primary = null;
			
			Vector3 rayPosition = attackSweepBody.position;
			
			Vector3 rayDirection = m_AttackDirection;

			Ray ray = new Ray(rayPosition, rayDirection);
			
			float radius = m_Player.character.capsule.radius ;
			
			ray.origin = rayPosition + m_AttackDirection* radius;
			
			RaycastHit resultInfo;
			
			int layerMask = LayerMask.GetMask("NPCLayer");
			
			// Reach is the jump distance when jumping is on, else the weapon reach; both passes
			// use it.
			float reachDist = attack_jump_distance;
			if (!enableJumpToTarget) {
				reachDist = m_Stats.weapon_reach;
			}
			
			RaycastHit[] hits = Physics.SphereCastAll(ray, radius, reachDist, layerMask);
			
			float firstDist = System.Single.MaxValue;	
			
			for (int i = 0; i < hits.Length; ++i) {
				
				resultInfo = hits[i];
				
				NPCScript script = resultInfo.collider.GetComponent<NPCScript>();
				
				if (script) {
					
					
					// NPCs that are ragdolled or blending back are not valid targets.
					if (script.ragdollState != RagdollManager.RagdollState.Animated) {
						continue;
					}
					
					Vector3 local_point = script.position - this.transform.position;
					
					// Squared distance is enough because it is only compared.
					float sqrMagnitude = local_point.sqrMagnitude;
					
					// A hit from the sweep means something blocks the path, and the candidate is
					// skipped.
					bool testResult = _sweepTest(local_point);
					
					if (testResult) {
						continue;
					}
					
					if (sqrMagnitude < firstDist ) {
						
						primary = script;
						
						firstDist = sqrMagnitude;
					}
				} //script
				
				
			} //for hit
			
			

			//allow attack without sphere cast
			if (primary == null) {
				float firstAngle = System.Single.MaxValue;	
				
				for (int i=0; i<m_NpcMan.npcs.Length; ++i) {
					
					NPCScript script = m_NpcMan.npcs[i];
					
					if (!script.gameObject.activeSelf) {
						
						Debug.LogWarning ("object not active: " + script.name);
						
						continue;
					}
					
					
					if (script.ragdollState != RagdollManager.RagdollState.Animated) {
						continue;
					}
					
					Vector3 local_point = script.position - this.transform.position;
					
					float distance = local_point.magnitude;
					
					// The fallback pass uses the real distance so it matches the reach.
					if (reachDist < distance) {
						continue;
					}
					
					
					float angle = Vector3.Angle (m_AttackDirection, local_point);
					
					if (angle < attackAngle ) {
						
						bool testResult = _sweepTest(local_point);
						
						
						
						if (testResult) {
							continue;
						}
						
						
						// Smallest angle wins here, not nearest distance: the NPC most directly in
						// line with the click is chosen.
						if (angle < firstAngle ) {
							
							primary = script;
							
							firstAngle = angle;
						}
					}
					
				} //for m_NpcMan
				
			} //primary == null
			
			
			if (primary) {
				m_Direction2target = primary.position - this.transform.position;
				m_Direction2target.y = 0;
				m_Direction2target.Normalize();
			}

			return primary;

		}//_getPrimaryTarget


		
		/// <summary>
		/// Same search as _getPrimaryTarget, but the fallback pass only looks at NPCs in the
		/// manager's current guard zones.
		/// </summary>
		NPCScript _getPrimaryTargetInZone ()
		{
			
			if (!attackSweepBody) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return null;
			}
			
			if (!m_Player) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return null;
			}
			
			
			NPCScript primary = null;
			
			Vector3 rayPosition = attackSweepBody.position;
			
			Vector3 rayDirection = m_AttackDirection;
			
			Ray ray = new Ray(rayPosition, rayDirection);
			
			float radius = m_Player.character.capsule.radius ;
			
			ray.origin = rayPosition + m_AttackDirection* radius;
			
			RaycastHit resultInfo;
			
			int layerMask = LayerMask.GetMask("NPCLayer");
			
			float reachDist = attack_jump_distance;
			if (!enableJumpToTarget) {
				reachDist = m_Stats.weapon_reach;
			}
			
			RaycastHit[] hits = Physics.SphereCastAll(ray, radius, reachDist, layerMask);
			
			float firstDist = System.Single.MaxValue;	
			
			for (int i = 0; i < hits.Length; ++i) {
				
				resultInfo = hits[i];
				
				NPCScript script = resultInfo.collider.GetComponent<NPCScript>();
				
				if (script) {
					
					
					if (script.ragdollState != RagdollManager.RagdollState.Animated) {
						continue;
					}
					
					Vector3 local_point = script.position - this.transform.position;
					
					float sqrMagnitude = local_point.sqrMagnitude;
					
					bool testResult = _sweepTest(local_point);
					
					if (testResult) {
						
						continue;
					}
					
					if (sqrMagnitude < firstDist ) {
						
						primary = script;
						
						firstDist = sqrMagnitude;
					}
				} //script
				
				
			} //for hit
			
			
			

			if (primary == null) {
				float firstAngle = System.Single.MaxValue;	

				// An NPC listed in two zones is tested twice; the strict comparison keeps the
				// first result.
				foreach (NPCGuardZone zone in m_NpcMan.currentZones) {
					
					for (int i=0; i<zone.npc_list.Count; ++i) {
						
						NPCScript script = zone.npc_list[i];
						
						if (!script.gameObject.activeSelf) {
							
							Debug.LogWarning ("object not active: " + script.name);
							
							continue;
						}
						
						
						if (script.ragdollState != RagdollManager.RagdollState.Animated) {
							continue;
						}
						
						Vector3 local_point = script.position - this.transform.position;
						
						float distance = local_point.magnitude;
						
						if (reachDist < distance) {
							continue;
						}
						
						
						float angle = Vector3.Angle (m_AttackDirection, local_point);
						
						if (angle < attackAngle ) {
							
							bool testResult = _sweepTest(local_point);
							
							
							
							if (testResult) {
								continue;
							}
							
							
							if (angle < firstAngle ) {
								
								primary = script;
								
								firstAngle = angle;
							}
						}
						
					} //for zone.npc_list
					
				} //zone m_NpcMan.currentZones
				
				
			} //primary == null
			
			
			if (primary) {
				m_Direction2target = primary.position - this.transform.position;
				m_Direction2target.y = 0;
				m_Direction2target.Normalize();
			}
			
			return primary;
			
		}//_getPrimaryTargetInZone


		/// <summary>
		/// While the animator's pJump float is negative and the ground is farther than
		/// fallDieHeight, an OnLand callback is armed. On landing it sets health to zero, ragdolls
		/// and clears itself. Running every frame only reassigns the same callback.
		/// </summary>
		void _fallToDeathCheck ()
		{

			float currentJump = m_Player.animator.GetFloat ("pJump");
			
			if (currentJump < 0) {
				
				if (m_Player.character.distanceFromGround > fallDieHeight) {
					
					m_Player.character.OnLand = () => { 
						m_Stats.health = 0;
						startRagdoll (); 
						
						m_Player.character.OnLand = null;
					};
				}
			}


		}



		/// <summary>
		/// Sweeps the attack body's colliders along direction for its length plus 0.1, ignoring
		/// triggers; true means something was hit. A missing body returns false, which callers
		/// treat as a clear path.
		/// </summary>
		bool _sweepTest (Vector3 direction)
		{
			if (!attackSweepBody) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return false;
			}

			bool result = false;
			
			RaycastHit hit;
			
			float distance = direction.magnitude;
			
			if (attackSweepBody.SweepTest(direction.normalized, out hit, distance + .1f, QueryTriggerInteraction.Ignore )) {
				result = true;	
			}	
			
			return result;
		}



		/// <summary>
		/// Tells the primary target and every NPC in range that the attack ended with the current
		/// attack type. It then clears the list, leaves combat and resets the attack bool and combo
		/// flags, so a new click can start a fresh combo.
		/// </summary>
		void _attack_combo_end ()
		{	
			if (!m_Player) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}
			
			if (!m_Player.animator) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}	
			
			if (!m_Player.character) {
				Debug.LogError ("object cannot be null. < " + this.ToString () + ">");
				return;
			}

			if (m_PrimaryTargetNPC != null) {
				m_PrimaryTargetNPC.attack_end_notify(this, m_CurrentAttack);
			}

			foreach (NPCScript script in m_NpcsInRange) {
				
				script.attack_end_notify (this, m_CurrentAttack);
				
			} //foreach
		
			m_NpcsInRange.Clear ();

			m_InCombat = false;
			
			m_Player.animator.SetBool (HashIDs.Attack1Bool, false);
			
			m_BreakCombo = true;
			
			m_Attack_combo_started = false;
			
		}

		/// <summary>
		/// A cone test against m_AttackDirection with the same attackAngle limit the target search
		/// uses.
		/// </summary>
		bool _targetInView (ICharacterProperties testScript, Vector3 direction)
		{
			if (testScript == null) {
				Debug.LogError ("object cannot be null" + " < " + this.ToString () + ">");
				return false;
			}
			
			Vector3 local_point = testScript.position - transform.position;
			
			float angle = Vector3.Angle (m_AttackDirection, local_point);
			
			return angle < attackAngle;
		}


		/// <summary>
		/// Animation event at the end of the combo clip.
		/// </summary>
		void AttackComboEndEvent (AnimationEvent e)
		{
			_attack_combo_end ();
		}

		/// <summary>
		/// Events fire from every clip in a blend, so clips weighted under 0.9 are ignored and only
		/// the dominant clip acts.
		/// </summary>
		void DisablePhysicsEvent (AnimationEvent e)
		{
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}

			if (e.animatorClipInfo.weight < .9) {
				return;
			}
			
			m_Player.character.disablePhysics (true, true, true);
		}


		/// <summary>
		/// Runs at the start of each swing. If no click cleared m_BreakCombo since the last swing,
		/// the combo ends and all targets are released. Otherwise the flag is re-armed so the next
		/// swing needs another click, one hit is allowed, and a flagged retarget runs the search
		/// again. A changed target restarts AttackCombo, and a non-null new one keeps the chain
		/// going without a click. The player then turns and jumps when the target is in view and
		/// the path is clear.
		/// </summary>
		void AttackStartEvent (AnimationEvent e)
		{	
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}
			
			m_CurrentAttack = e.intParameter;
			
			if (m_BreakCombo) {
				
				m_Player.animator.SetBool (HashIDs.Attack1Bool, false);

				m_Attack_combo_started = false;

				m_InCombat = false;

				if (m_PrimaryTargetNPC != null) {

					m_PrimaryTargetNPC.attack_end_notify(this, 1);

				}

				foreach (ICharacterProperties script in m_NpcsInRange) {

					// The primary target was already notified above, so it is skipped here.
					if (m_PrimaryTargetNPC != script) {
						script.attack_end_notify (this, m_CurrentAttack);
					}
					
				} //foreach
				
				m_NpcsInRange.Clear ();

			} //m_BreakCombo
			else {
				
				m_BreakCombo = true;
				
				m_AttackStarted = true;
				
				ICharacterProperties lastTarget = m_PrimaryTargetNPC;
				
				if (m_ChangeTarget) {


					if (m_PrimaryTargetNPC != null) {
						
						m_PrimaryTargetNPC.attack_end_notify(this, m_CurrentAttack);
					}
					
					
					foreach (ICharacterProperties script in m_NpcsInRange) {

						if (m_PrimaryTargetNPC != script ) {
							
							script.attack_end_notify(this, m_CurrentAttack);
						}
						
					}

					
					m_NpcsInRange.Clear ();
					

					m_PrimaryTargetNPC = _getPrimaryTarget();

					m_ChangeTarget = false;
					
				} //m_ChangeTarget
				
				if (lastTarget != m_PrimaryTargetNPC) {
					
					// Restarts the combo state from its beginning on layer 0 for the new target.
					m_Player.animator.CrossFade("AttackCombo", 0, 0, 0);

					if (m_PrimaryTargetNPC != null) {

						m_BreakCombo = false;

					}
				}
				
				m_Player.character.turnTransformToDirection (m_AttackDirection);
				
				if (m_PrimaryTargetNPC != null) {
					
					bool sweepTest = _sweepTest(m_Direction2target);
					
					bool inView = _targetInView(m_PrimaryTargetNPC, m_AttackDirection);
					
					if (inView && ! sweepTest && enableJumpToTarget) {
						_jumpToTarget ();
						
					}
					
				} //m_PrimaryTargetNPC != null

			} //m_BreakCombo


		} //AttackStartEvent


		/// <summary>
		/// Only runs after a start event that continued the combo. The primary target is hit first;
		/// its death is read before the hit, so a corpse gives no hit sound. NPCs within weapon
		/// reach inside a cone of the event's float angle around the player's forward are
		/// collected. Each one except the primary target is hit with the event's int parameter as
		/// extra damage. The swing sound always plays.
		/// </summary>
		void AttackHitEvent (AnimationEvent e)
		{
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}
			
			if (!m_AttackStarted) {
				return;
			}
			
			m_AttackStarted = false;
			
			if (m_PrimaryTargetNPC != null) {

				bool blocking = false;
				
				bool npcDead = m_PrimaryTargetNPC.stats.health <= 0;

				bool result = m_PrimaryTargetNPC.attacked (this, m_CurrentAttack, e.intParameter, ref blocking, base.gameObject);

				
				if (result && !npcDead) {
					if (blocking) { 
						
						m_PrimaryTargetNPC.audioManager.playAttackBlockSound();
						
					} else {
						
						m_AudioMan.playAttackHitSound();
					}
				}
				
				
			} //m_PrimaryTargetNPC != null
			
			float angle = e.floatParameter;
			
			Vector3 position = this.transform.position;
			Vector3 forward = transform.forward;
			
			m_NpcMan.CollectNpcsInRangeAngle (m_Stats.weapon_reach , angle, position, forward, m_NpcsInRange);
			
			foreach (ICharacterProperties script in m_NpcsInRange) {
				
				if (script == m_PrimaryTargetNPC) continue; //already hit
				
				bool blocking = false;
				
				bool result = script.attacked (this, m_CurrentAttack, e.intParameter, ref blocking, base.gameObject);
				
				// Read after the hit, so an NPC killed by this swing plays no hit or block sound.
				if (!script.isDead) {

					if (result) {

						if (blocking) {
							
							script.audioManager.playAttackBlockSound();
							
						} else {
							
							m_AudioMan.playAttackHitSound();
						}
					}
						
				}

				
			} //for
			
			m_AudioMan.playAttack1Sound();
			
			
		} //AttackHitEvent


		/// <summary>
		/// Ignored for clips under 0.9 weight; otherwise ends any combo and ragdolls.
		/// </summary>
		void StartRagdollEvent (AnimationEvent e)
		{
			
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}


			if (e.animatorClipInfo.weight < .9) {
				return;
			}

			m_Player.animator.SetBool (HashIDs.DiveRollBool, false);
			
			_attack_combo_end ();
			
			m_Player.ragdoll.startRagdoll ();
			
		}

		/// <summary>
		/// End of the dive-roll: input returns, any combo is ended and movement stops.
		/// </summary>
		void OnDiveRollEndEvent (AnimationEvent e)
		{
			if (m_Initialized == false) {
				Debug.LogError ("Component not initialized!  < " + this.ToString () + ">");
				return;
			}

			m_Player.disableInput = false;
			
			_attack_combo_end ();
			
			m_Player.stop ();
		}


	} //PlayerControlTopDown
}
