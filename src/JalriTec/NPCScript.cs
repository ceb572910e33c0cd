using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// An NPC of the kit, the top-down player's opponent: it takes the player's hits and the
    /// rockets through GameUtils and falls as a ragdoll when its health runs out.
    /// </summary>
    public class NPCScript : MonoBehaviour, ICharacterProperties
    {
        public bool isEnemy = true;

        bool m_InCombat = false;
        public bool inCombat { get { return m_InCombat; } }

        public Vector3 position { get { return transform.position; } }

        public Stats stats { get { return GetComponent<Stats>(); } }

        public AudioManagerGAME audioManager { get { return GetComponent<AudioManagerGAME>(); } }

        public RagdollManager.RagdollState ragdollState { get { return GetComponent<RagdollManager>().state; } }

        public bool takingHit { get; set; }

        public bool isDead { get { return stats.health <= 0; } }

        /// <summary>
        /// Returns false for a dead NPC. Otherwise plays the hit, or the block when the NPC's block
        /// flag is up, takes the damage and ragdolls on the killing hit.
        /// </summary>
        public bool attacked(ICharacterProperties attacker, int hitType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerObj)
        {
            if (isDead)
            {
                return false;
            }

            m_InCombat = true;

            Animator animator = GetComponent<Animator>();
            blocking = animator.GetBool(HashIDs.BlockBool1);
            animator.CrossFade((blocking ? "BlockHit" : "TakeHit") + hitType, 0);

            GameUtils.CalculateDamage(this, attacker, blocking, perHitAdditionalDamage);

            if (isDead)
            {
                m_InCombat = false;
                GetComponent<RagdollManager>().startRagdoll();
            }
            return true;
        }

        /// <summary>
        /// The attack animation's hit event, its int the hit type and its float the extra damage: like
        /// the player's, it lands through the top-down player's OnAttacked when he is in weapon reach.
        /// </summary>
        void AttackHitEvent(AnimationEvent e)
        {
            PlayerTopDown player = FindObjectOfType<PlayerTopDown>();
            if (player == null || isDead || Vector3.Distance(position, player.transform.position) > stats.weapon_reach)
            {
                return;
            }

            bool blocking = false;
            player.OnAttacked(this, e.intParameter, (int)e.floatParameter, ref blocking, gameObject);
        }

        public void attack_end_notify(ICharacterProperties attacker, int attackType)
        {
            m_InCombat = false;
        }

        /// <summary>
        /// A rocket takes 100 health, a full bar. A game's enemy takes it as its AiController takes a
        /// grenade, so its death is counted.
        /// </summary>
        public void EnemyHitWithGernade(GameObject attacker)
        {
            if (isDead)
            {
                return;
            }

            AiController bot = GetComponent<AiController>();
            if (bot != null)
            {
                bot.EnemyHitWithGernade(attacker);
                return;
            }

            GetComponent<Animator>().CrossFade("TakeHit0", 0);
            GameUtils.EnemyBulletDamage(stats, 100);

            if (isDead)
            {
                GetComponent<RagdollManager>().startRagdoll();
            }
        }
    }
}
