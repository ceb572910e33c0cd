// Stand-in for the character kit's Player, the base of its player drivers, which joins the motor, the
// ragdoll, the triggers and the camera: a plain stand-in, as the kit's motor is not here. Its members
// hold their values; initialize takes the parts the inspector left empty from this object.
using UnityEngine;

namespace JalriTec
{
    public class Player : MonoBehaviour
    {
        public TPCharacter character;
        public RagdollManager ragdoll;
        public Animator animator;
        public TriggerManagement triggers;
        public Behaviour legsIK;
        public BaseCamera m_Camera;
        public bool disableInput;
        public bool lookTowardsCamera = true;
        public bool strafing;

        public void initialize()
        {
            if (!character) character = GetComponent<TPCharacter>();
            if (!ragdoll) ragdoll = GetComponent<RagdollManager>();
            if (!animator) animator = GetComponent<Animator>();
            if (!triggers) triggers = GetComponent<TriggerManagement>();
        }
    }
}
