// Stand-in for the character kit's TPCharacter, its root-motion character motor (movement, physics,
// ledges, IK, target matching): a plain stand-in, as the motor would outgrow all of its callers. Its
// members hold their values; lerpToTransform moves to the target at once and raises OnLerpEnd; physics is
// switched on and off on the body and capsule; a dive lasts until the roll's end event. The other methods do
// nothing here.
using UnityEngine;

namespace JalriTec
{
    public class Ledge
    {
        public Vector3 leftPoint;
    }

    public class TPCharacter : MonoBehaviour
    {
        public enum IKMode { None, Head, ToNone }
        public enum MovingMode { RotateToDirection, Strafe, Ledge }

        public bool isEnemy;
        public bool isGroundMode = true;
        public bool isOnGround = true;
        public bool isCrouching, isDiving;
        public bool disableMove, triggerRootMotion;
        public bool simulateRootMotion = true;
        public float forwardAmount, distanceFromGround;
        public float moveSpeedMultiplier = 1;
        public float m_ik_head_weight, m_ik_body_weight, m_cur_bodyhead_ik_weight;
        public MovingMode moveMode;
        public Ledge ledge = new Ledge();
        public Predefines physicsMaterials = new Predefines();
        public VoidFunc OnLerpEnd, OnLand;

        IKMode m_IKMode = IKMode.None;

        public Rigidbody rigidBody { get { return GetComponent<Rigidbody>(); } }
        public Animator animator { get { return GetComponent<Animator>(); } }
        public CapsuleCollider capsule { get { return GetComponent<CapsuleCollider>(); } }
        public AudioManagerGAME audioManager { get { return GetComponent<AudioManagerGAME>(); } }

        public IKMode getIKMode()
        {
            return m_IKMode;
        }

        public void setIKMode(IKMode mode)
        {
            m_IKMode = mode;
        }

        public void setMoveMode(MovingMode mode)
        {
            moveMode = mode;
        }

        public void lerpToTransform(Vector3? position, Quaternion rotation, float positionTime, float rotationTime = 0, float startVelocity = 0, bool flag1 = false, bool flag2 = false)
        {
            if (position.HasValue)
            {
                transform.position = position.Value;
            }
            transform.rotation = rotation;
            if (OnLerpEnd != null)
            {
                OnLerpEnd();
            }
        }

        public void overridePhysicMaterial(PhysicMaterial material) { }
        public void turnTransformToDirection(Vector3 direction) { }

        public void enablePhysics()
        {
            disablePhysics(false, false, false);
        }

        public void disablePhysics(bool kinematic, bool noCollisions, bool noCapsule)
        {
            rigidBody.isKinematic = kinematic;
            rigidBody.detectCollisions = !noCollisions;
            capsule.enabled = !noCapsule;
        }

        // The dive roll's clip ends.
        void OnDiveRollEndEvent(AnimationEvent e)
        {
            isDiving = false;
        }
    }
}
