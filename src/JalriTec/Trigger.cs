using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Base of the level triggers that a character plays by pressing 'Use' inside their volume:
    /// TriggerManagement asks condition, then start, and calls end when the action is over.
    /// </summary>
    public class Trigger : MonoBehaviour
    {
        [Tooltip("Object the character acts on, e.g. the ledge.")]
        public Transform Target;
        [Tooltip("Largest angle between the character's and the target's facing.")]
        public float angleCondition = 45;
        [Tooltip("Act along the target's back direction instead of its forward.")]
        public bool switchTargetDirection = false;

        protected bool m_ConditionPassed = false;
        protected TriggerInfo m_TriggerInfo;

        public void initialize()
        {
            if (m_TriggerInfo == null)
            {
                m_TriggerInfo = new TriggerInfo();
            }
        }

        /// <summary>
        /// True when the character faces the target's direction within angleCondition, heights
        /// ignored.
        /// </summary>
        public virtual bool condition(TPCharacter character)
        {
            if (!character || !Target)
            {
                return false;
            }

            Vector3 targetDir = switchTargetDirection ? -Target.forward : Target.forward;
            targetDir.y = 0;
            Vector3 fwd = character.transform.forward;
            fwd.y = 0;

            return Vector3.Angle(fwd, targetDir) <= angleCondition;
        }

        public virtual string get_info_text(TPCharacter character)
        {
            return string.Empty;
        }

        public virtual bool start(TPCharacter character, IKHelper limbsIK, bool use, bool jump, float v, float h)
        {
            return false;
        }

        public virtual void end(TPCharacter character, IKHelper limbsIK)
        {
        }

        /// <summary>
        /// The target matching asked for by start has begun.
        /// </summary>
        public virtual void onMatchTargetStart(TPCharacter character, IKHelper limbsIK)
        {
            m_TriggerInfo.doMatchTarget = false;
        }

        public virtual Vector3? closestPoint(Vector3 toPoint)
        {
            if (!Target)
            {
                return null;
            }
            return Target.position;
        }
    }
}
