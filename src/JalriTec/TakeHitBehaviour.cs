/*
 * Animator state behaviour that sets the character's takingHit flag on entering the state it is
 * attached to and clears the flag on leaving it.
 */
using UnityEngine;

namespace JalriTec
{
    public class TakeHitBehaviour : StateMachineBehaviour
    {

        private ICharacterProperties character;

        public TakeHitBehaviour() : base()
        {

        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The ICharacterProperties lookup is cached on first use. If the GameObject has none,
            // both callbacks do nothing and retry the lookup next time.
            if (character == null)
            {
                character = animator.gameObject.GetComponent<ICharacterProperties>();
            }
            if (character != null)
            {
                character.takingHit = true;
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (character == null)
            {
                character = animator.gameObject.GetComponent<ICharacterProperties>();
            }
            if (character != null)
            {
                character.takingHit = false;
            }
        }
    }
}
