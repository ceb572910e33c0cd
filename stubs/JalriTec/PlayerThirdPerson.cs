// Stand-in for the character kit's PlayerThirdPerson, the third-person player driver: a plain stand-in,
// as the kit's motor is not here. control passes its input on to the animator parameters.
using UnityEngine;

namespace JalriTec
{
    public class PlayerThirdPerson : Player
    {
        public void control(float h, float v, bool jump, bool walk, bool dive, bool crouch)
        {
            if (disableInput)
            {
                return;
            }
            float forward = walk ? v * 0.5f : v;
            character.forwardAmount = forward;
            character.isCrouching = crouch;
            animator.SetFloat(HashIDs.ForwardFloat, forward);
            animator.SetFloat(HashIDs.SideFloat, h);
            animator.SetBool(HashIDs.Jump, jump);
            animator.SetBool(HashIDs.DiveRollBool, dive);
        }
    }
}
