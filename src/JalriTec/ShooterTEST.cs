/*
 * Variant of the player controller for aiming: the same initialize wiring of ragdoll and trigger
 * callbacks onto PlayerThirdPerson, without the timed ragdoll blend or the ragdoll debug keys.
 * Start turns off lookTowardsCamera and head IK, and Update makes strafing follow the right mouse
 * button and sets the animator's AIM bool before passing input to triggers.update and
 * player.control. OnAnimatorIK then aims the look-at at a point ahead of the main camera, and a
 * debug Text shows the current IK mode and weights every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalriTec
{
    public class ShooterTEST : MonoBehaviour
    {
        /// <summary>
        /// Update writes the IK mode and three IK weights into this text every frame.
        /// </summary>
        public Text DBGUI;

        public Transform leftHandHolder;
        /// <summary>
        /// Degrees of yaw added around the character's up axis to the camera forward in
        /// OnAnimatorIK.
        /// </summary>
        public float additionalYrotation = 0;

        PlayerThirdPerson m_Player;
        bool m_Initialized = false;
        Vector3 cross;

        /// <summary>
        /// Same once-only guard as the plain controller; OnHit, OnStartTransition and LastEvent
        /// match it, but no ragdoll event time or OnTimeEnd blend is set.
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
            m_Player.ragdoll.OnHit = delegate ()
            {
                m_Player.character.simulateRootMotion = false;
                m_Player.character.disableMove = true;
                m_Player.character.rigidBody.velocity = Vector3.zero;
                m_Player.disableInput = true;
                m_Player.character.setIKMode(TPCharacter.IKMode.None);
                m_Player.character.rigidBody.isKinematic = true;
                m_Player.character.rigidBody.detectCollisions = false;
                m_Player.character.capsule.enabled = false;


                if (m_Player.ragdoll.isFullRagdoll)
                {
                    m_Player.m_Camera.switchTargets(m_Player.ragdoll.RagdollBones[0], 1.0f);
                }
            };


            m_Player.ragdoll.OnStartTransition = delegate ()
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
            m_Player.ragdoll.LastEvent = delegate ()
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


            // Head IK starts only when lookTowardsCamera is set; Start then clears the flag and
            // sets IK to None.
            if (m_Player.lookTowardsCamera)
            {
                m_Player.character.setIKMode(TPCharacter.IKMode.Head);
            }


            if (m_Player.triggers)
            {
                m_Player.triggers.OnTriggerStart = delegate ()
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


                m_Player.triggers.OnTriggerEnd = delegate ()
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


                m_Player.triggers.OnBreakLedge = this._breakFromLedge;
            }


            m_Initialized = true;
        }


        /// <summary>
        /// Runs after initialize so the flag and IK mode set here override the head IK chosen
        /// there; with lookTowardsCamera false the callbacks no longer restore head IK.
        /// </summary>
        void Start()
        {
            this.initialize();
            m_Player.lookTowardsCamera = false;
            m_Player.character.setIKMode(TPCharacter.IKMode.None);
        }


        void Update()
        {
            if (!m_Initialized)
            {
                Debug.LogError("Component not initialized!  < " + this + ">");
                return;
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                m_Player.strafing = !m_Player.strafing;
            }


            // A crouch press breaks a ledge hang if the animator reports one, otherwise breaks any
            // active trigger.
            if (Input.GetButtonDown("Crouch") && m_Player.triggers)
            {
                if (m_Player.animator.GetBool(HashIDs.OnLedgeBool))
                {
                    m_Player.triggers.breakFromLedge();
                }
                else
                {
                    m_Player.triggers.breakTrigger();
                }
            }



            #region Inputs
            float inputHorizontal = Input.GetAxis("Horizontal");
            float inputVertical = Input.GetAxis("Vertical");
            bool inputJump = Input.GetButtonDown("Jump");
            bool inputWalk = Input.GetButton("WalkToggle");
            bool inputDiveRoll = Input.GetButtonDown("DiveRoll");
            bool inputCrouch = Input.GetButton("Crouch");
            bool inputUse = Input.GetButton("Use");
            // Mouse button 1 is the right button; holding it means aiming.
            bool aim = Input.GetMouseButton(1);
            #endregion



            // Strafing follows aim every frame, and the animator receives the same value as its
            // AIM bool.
            m_Player.strafing = aim;
            m_Player.animator.SetBool("AIM", aim);
            if (m_Player.triggers)
                m_Player.triggers.update(inputHorizontal, inputVertical, inputUse, inputJump);
            m_Player.control(inputHorizontal, inputVertical,
                inputJump, inputWalk, inputDiveRoll, inputCrouch);


            // Debug readout, one item per line: IK mode, head weight, body weight and combined
            // body-head weight.
            DBGUI.text = m_Player.character.getIKMode().ToString()
                + "\nhead weight: " + m_Player.character.m_ik_head_weight
                + "\nbody weight: " + m_Player.character.m_ik_body_weight
                + "\nheadbody weight: " + m_Player.character.m_cur_bodyhead_ik_weight;
        }


        /// <summary>
        /// Same as the plain controller's ledge break: restores leg IK, head IK when wanted, strafe
        /// mode, and stops additive camera rotation.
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
        /// Animation event receiver; the camera is retargeted and strafing restored only when the
        /// character is not crouching.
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

        /// <summary>
        /// Called by Unity during the animator's IK pass. The target is 100 units along the
        /// camera's forward, turned by additionalYrotation degrees about the character's up axis,
        /// then offset from the camera position. With 0 the point lies straight ahead of the
        /// camera; with 90 it lies 100 units off to one side.
        /// </summary>
        void OnAnimatorIK()
        {
            Quaternion yawTurn = Quaternion.AngleAxis(additionalYrotation, transform.up);
            Vector3 lookOffset = Camera.main.transform.forward * 100.0f;
            lookOffset = yawTurn * lookOffset;

            Vector3 point = Camera.main.transform.position + lookOffset;

            // Overall weight 1, body weight 1.5, head weight 0.15, eyes 0, and clamp weight 0 so
            // the look-at motion is unrestricted.
            m_Player.animator.SetLookAtWeight(1, 1.5f, 0.15f, 0, 0);
            m_Player.animator.SetLookAtPosition(point);
        }
    }
}
