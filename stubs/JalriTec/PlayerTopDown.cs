// Stand-in for the character kit's PlayerTopDown, the click-to-move player driver: a plain stand-in, as
// the kit's motor and navigation are not here. Its members hold their values; control passes its input
// on to the animator parameters.
using UnityEngine;

namespace JalriTec
{
    public class PlayerTopDown : Player
    {
        public bool enableMove = true;
        public Vector3 currentDestination;
        public LayerMask walkableTarrainMask;
        public OnAttackedFunc OnAttacked;
        public AttackNotifyFunc OnAttackStartNotify, OnAttackEndNotify;

        public void control(float h, float v, bool run, bool doubleClick, bool dive, bool crouch, Vector3? forward, Vector3 directionToCursor)
        {
            if (!enableMove)
            {
                h = 0;
                v = 0;
            }
            character.forwardAmount = v;
            animator.SetFloat(HashIDs.ForwardFloat, v);
            animator.SetFloat(HashIDs.SideFloat, h);
            animator.SetBool(HashIDs.DiveRollBool, dive);
            if (dive)
            {
                // The roll takes the input until its end event.
                character.isDiving = true;
                disableInput = true;
            }
        }

        public void stop()
        {
            currentDestination = transform.position;
        }

        public void noLookIK()
        {
            character.setIKMode(TPCharacter.IKMode.None);
        }
    }
}
