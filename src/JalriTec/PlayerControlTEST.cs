/*
 * Drives a PlayerThirdPerson from keyboard and axis input, and wires its ragdoll and trigger
 * callbacks so physics, input, IK and camera target switch together when the character falls,
 * recovers, or enters and leaves a trigger. initialize runs once, from Start or an earlier call,
 * and must succeed before Update does anything. Each frame Update handles ragdoll debug keys,
 * returns early unless the ragdoll is Animated, then passes input to triggers.update before
 * player.control. The callbacks, _breakFromLedge and the dive-roll event all restore the player's
 * shared disableInput, strafing and IK mode.
 */
using UnityEngine;

namespace JalriTec
{
    public class PlayerControlTEST : MonoBehaviour
    {
        PlayerThirdPerson m_Player;
        bool m_Initialized = false;

        /// <summary>
        /// Guarded by m_Initialized so repeated calls do nothing; if no PlayerThirdPerson is found
        /// it logs and returns with the flag still false, so Update keeps logging instead of
        /// running.
        /// </summary>
        public void initialize()
        {
            if (m_Initialized)
                return;


            m_Player = GetComponent<PlayerThirdPerson>();
            if (!m_Player)
            {
                Debug.LogError("Cannot find component 'Player' < " + this + ">");
                return;
            }


            m_Player.initialize();
            // On a hit the character stops moving and steering, its rigidbody goes kinematic with
            // collisions off, and the capsule is disabled, leaving the ragdoll bones to carry the
            // body.
            m_Player.ragdoll.OnHit = delegate()
            {
                m_Player.character.simulateRootMotion = false;
                m_Player.character.disableMove = true;
                m_Player.character.rigidBody.velocity = Vector3.zero;
                m_Player.disableInput = true;
                m_Player.character.setIKMode(TPCharacter.IKMode.None);
                m_Player.character.rigidBody.isKinematic = true;
                m_Player.character.rigidBody.detectCollisions = false;
                m_Player.character.capsule.enabled = false;


                // Only a full ragdoll moves the camera, onto the first ragdoll bone; a partial hit
                // keeps the usual camera target.
                if (m_Player.ragdoll.isFullRagdoll)
                {
                    m_Player.m_Camera.switchTargets(m_Player.ragdoll.RagdollBones[0], 1.0f);
                }
            };


            // For a partial hit that is not a get-up, physics and root motion return at once;
            // otherwise the forward and side animator floats are reset to zero before the blend.
            m_Player.ragdoll.OnStartTransition = delegate()
            {
                if (!m_Player.ragdoll.isFullRagdoll &&
                    !m_Player.ragdoll.isGettingUp)
                {
                    m_Player.character.simulateRootMotion = true;
                    m_Player.character.rigidBody.detectCollisions = true;
                    m_Player.character.rigidBody.isKinematic = false;
                    m_Player.character.capsule.enabled = true;
                }
                else
                {
                    m_Player.character.animator.SetFloat(HashIDs.ForwardFloat, 0.0f);
                    m_Player.character.animator.SetFloat(HashIDs.SideFloat, 0.0f);
                }
            };
            // Set together with OnTimeEnd, which calls blendToMecanim, giving a route back to
            // animation besides the L key.
            m_Player.ragdoll.ragdollEventTime = 3.0f;
            m_Player.ragdoll.OnTimeEnd = delegate()
            {
                m_Player.ragdoll.blendToMecanim();
            };
            // Final recovery step: undoes what OnHit did, brings head IK back only when
            // lookTowardsCamera is set, and points the camera at its regular Target again.
            m_Player.ragdoll.LastEvent = delegate()
            {
                m_Player.character.simulateRootMotion = true;
                m_Player.character.disableMove = false;
                m_Player.disableInput = false;

                if (m_Player.lookTowardsCamera)
                {
                    m_Player.character.setIKMode(TPCharacter.IKMode.Head);
                }

                m_Player.character.rigidBody.isKinematic = false;
                m_Player.character.rigidBody.detectCollisions = true;
                m_Player.character.capsule.enabled = true;

                m_Player.m_Camera.switchTargets(m_Player.m_Camera.Target, 1.0f);
            };


            // Head IK is switched on here regardless of lookTowardsCamera; the callbacks later
            // restore it only when that flag is set.
            m_Player.character.setIKMode(TPCharacter.IKMode.Head);


            if (m_Player.triggers)
            {
                // Starting a trigger action turns off leg IK and player input; head IK fades out
                // through ToNone unless the animator reports the character is on a ledge.
                m_Player.triggers.OnTriggerStart = delegate()
                {
                    if (m_Player.legsIK)
                        m_Player.legsIK.enabled = false;

                    m_Player.disableInput = true;

                    bool onLedge = m_Player.character.animator.GetBool(HashIDs.OnLedgeBool);
                    if (!onLedge)
                    {
                        m_Player.character.setIKMode(TPCharacter.IKMode.ToNone);
                    }
                };


                // Ending a trigger restores leg IK, head IK and strafe mode only when not on a
                // ledge, but input is re-enabled in both cases.
                m_Player.triggers.OnTriggerEnd = delegate()
                {
                    bool onLedge = m_Player.character.animator.GetBool(HashIDs.OnLedgeBool);
                    if (!onLedge)
                    {
                        if (m_Player.legsIK)
                            m_Player.legsIK.enabled = true;

                        if (m_Player.lookTowardsCamera)
                        {
                            m_Player.character.setIKMode(TPCharacter.IKMode.Head);
                        }

                        if (m_Player.strafing)
                            m_Player.character.setMoveMode(TPCharacter.MovingMode.Strafe);
                    }

                    m_Player.disableInput = false;
                };


                // Ledge breaks raised by the trigger component reuse _breakFromLedge below.
                m_Player.triggers.OnBreakLedge = this._breakFromLedge;
            }


            m_Initialized = true;
        }


        void Start()
        {
            this.initialize();
        }


        void Update()
        {
            if (!m_Initialized)
            {
                Debug.LogError("Component not initialized!  < " + this + ">");
                return;
            }



            #region Ragdoll

            // K forces a ragdoll: any running trigger is broken first and a ledge hang released,
            // so the ragdoll does not start while still attached to a trigger action.
            if (Input.GetKeyDown(KeyCode.K))
            {
                if (m_Player.triggers)
                {
                    m_Player.triggers.breakTrigger();

                    bool onLedge = m_Player.character.animator.GetBool(HashIDs.OnLedgeBool);
                    if (onLedge)
                    {
                        m_Player.triggers.breakFromLedge();
                    }
                }


                m_Player.ragdoll.startRagdoll();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                m_Player.ragdoll.blendToMecanim();
            }

            // While ragdolled or blending back, everything below, including crouch and movement
            // input, is skipped for this frame.
            if (m_Player.ragdoll.state != RagdollManager.RagdollState.Animated)
                return;

            #endregion


            // A crouch pressed this frame releases a ledge; the same press is also read as held
            // crouch at inputCrouch and passed to control.
            if (Input.GetButtonDown("Crouch") && m_Player.triggers)
            {
                m_Player.triggers.breakFromLedge();
            }



            #region Inputs

            if (Input.GetKeyDown(KeyCode.V))
            {
                if (m_Player.triggers)
                    m_Player.triggers.breakTrigger();
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                // Toggles between two modes: ToNone becomes Head, and any other mode, including
                // None and Head, becomes ToNone.
                TPCharacter.IKMode curIKMode = m_Player.character.getIKMode();
                if (curIKMode == TPCharacter.IKMode.ToNone)
                    curIKMode = TPCharacter.IKMode.Head;
                else
                    curIKMode = TPCharacter.IKMode.ToNone;

                m_Player.character.setIKMode(curIKMode);
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                // Moves the character toward the world origin with identity rotation, with 1.0 as
                // the third argument.
                m_Player.character.lerpToTransform(Vector3.zero, Quaternion.identity, 1.0f);
            }

            if (Input.GetKeyDown(KeyCode.G))
            {
                if (m_Player.strafing)
                    m_Player.strafing = false;
                else
                    m_Player.strafing = true;
            }

            float inputHorizontal = Input.GetAxis("Horizontal");
            float inputVertical = Input.GetAxis("Vertical");
            // Jump and DiveRoll use GetButtonDown, true only on the frame of the press, while
            // walk, crouch and use are true on every frame the button is held.
            bool inputJump = Input.GetButtonDown("Jump");
            bool inputWalk = Input.GetButton("WalkToggle");
            bool inputDiveRoll = Input.GetButtonDown("DiveRoll");
            bool inputCrouch = Input.GetButton("Crouch");
            bool inputUse = Input.GetButton("Use");
            #endregion

            // Triggers see this frame's input before the player does; the trigger update is
            // skipped when the player has no triggers component.
            if (m_Player.triggers)
                m_Player.triggers.update(inputHorizontal, inputVertical, inputUse, inputJump);
            m_Player.control(inputHorizontal, inputVertical,
                inputJump, inputWalk, inputDiveRoll, inputCrouch);
        }


        /// <summary>
        /// Callback for triggers.OnBreakLedge: restores leg IK, head IK when wanted, and strafe
        /// mode, and turns off additive camera rotation.
        /// </summary>
        void _breakFromLedge()
        {
            if (m_Player.legsIK)
                m_Player.legsIK.enabled = true;

            if (m_Player.lookTowardsCamera)
            {
                m_Player.character.setIKMode(TPCharacter.IKMode.Head);
            }

            if (m_Player.strafing)
                m_Player.character.setMoveMode(TPCharacter.MovingMode.Strafe);

            m_Player.m_Camera.additiveRotation = false;
        }


        /// <summary>
        /// Receiver for an animation event of this name; re-enables input and head IK, but
        /// retargets the camera and restores strafing only when the roll did not end in a crouch.
        /// </summary>
        void OnDiveRollEndEvent(AnimationEvent e)
        {
            m_Player.disableInput = false;

            if (m_Player.lookTowardsCamera)
            {
                m_Player.character.setIKMode(TPCharacter.IKMode.Head);
            }

            if (!m_Player.character.isCrouching)
            {
                m_Player.m_Camera.switchTargets(m_Player.m_Camera.Target, 1.0f);

                if (m_Player.strafing)
                    m_Player.character.setMoveMode(TPCharacter.MovingMode.Strafe);
            }
        }
    }
}
