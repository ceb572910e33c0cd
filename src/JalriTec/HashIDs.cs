using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Hashes of the animator parameters, so the scripts do not hash the names every frame.
    /// </summary>
    public static class HashIDs
    {
        public static readonly int ForwardFloat = Animator.StringToHash("pForward");
        public static readonly int SideFloat = Animator.StringToHash("pSide");
        public static readonly int JumpFloat = Animator.StringToHash("pJump");
        public static readonly int Jump = Animator.StringToHash("Jump");
        public static readonly int OnGroundBool = Animator.StringToHash("pOnGround");
        public static readonly int OnLedgeBool = Animator.StringToHash("pOnLedge");
        public static readonly int JumpOverBool = Animator.StringToHash("pJumpOver");
        public static readonly int DiveRollBool = Animator.StringToHash("pDiveRoll");
        public static readonly int StrafeBool = Animator.StringToHash("pStrafe");
        public static readonly int Attack1Bool = Animator.StringToHash("pAttack1");
        public static readonly int BlockBool1 = Animator.StringToHash("pBlock1");
        public static readonly int AttackSpeedFloat = Animator.StringToHash("pAttackSpeed");

        /// <summary>
        /// The fire parameter of the weapon in hand. PlayerAnimatorController fires only the weapon
        /// whose parameter this is; the selectors below set it when a weapon is picked.
        /// </summary>
        public static int Firing = Animator.StringToHash("pFiring");

        public static void toShooting()
        {
            Firing = Animator.StringToHash("pFiring");
        }

        public static void toFlameThrower()
        {
            Firing = Animator.StringToHash("pFlameThrow");
        }

        public static void toPistol()
        {
            Firing = Animator.StringToHash("pPistolFire");
        }

        public static void toCrossBow()
        {
            Firing = Animator.StringToHash("pCrossBow");
        }

        public static void toGernade()
        {
            Firing = Animator.StringToHash("pGernade");
        }

        public static void toRocketLauncher()
        {
            Firing = Animator.StringToHash("pRocketLauncher");
        }
    }
}
