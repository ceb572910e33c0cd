// Stand-in for the character kit's RagdollManager, which hands a character's body to ragdoll physics and
// blends it back to the animation: a plain stand-in, as there is no physics engine here. startRagdoll and
// blendToMecanim switch the state and raise the callbacks at once; OnTimeEnd follows ragdollEventTime
// seconds after startRagdoll.
using UnityEngine;

namespace JalriTec
{
    public class RagdollManager : MonoBehaviour
    {
        public enum RagdollState { Animated, Ragdolled, Blend }

        public RagdollState state = RagdollState.Animated;
        public Transform[] RagdollBones;
        public bool isFullRagdoll, isGettingUp;
        public float ragdollEventTime = 3;
        public VoidFunc OnHit, OnStartTransition, OnTimeEnd, LastEvent;

        void Awake()
        {
            // Without a skeleton the character's own transform stands for the hips.
            if (RagdollBones == null || RagdollBones.Length == 0)
            {
                RagdollBones = new Transform[] { transform };
            }
        }

        public void startRagdoll()
        {
            state = RagdollState.Ragdolled;
            isFullRagdoll = true;
            if (OnHit != null)
            {
                OnHit();
            }
            if (OnTimeEnd != null)
            {
                Invoke("timeEnd", ragdollEventTime);
            }
        }

        void timeEnd()
        {
            if (state == RagdollState.Ragdolled && OnTimeEnd != null)
            {
                OnTimeEnd();
            }
        }

        public void blendToMecanim()
        {
            if (state != RagdollState.Ragdolled)
            {
                return;
            }
            state = RagdollState.Blend;
            isGettingUp = true;
            if (OnStartTransition != null)
            {
                OnStartTransition();
            }
            state = RagdollState.Animated;
            isGettingUp = false;
            isFullRagdoll = false;
            if (LastEvent != null)
            {
                LastEvent();
            }
        }
    }
}
