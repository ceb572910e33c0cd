using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// The player's side of ranged fire: bullets, rockets and grenades hurt a player only through
    /// here.
    /// </summary>
    public class PlayerControl : MonoBehaviour
    {
        public bool gunTaken;

        public void EnemyHitWithBullet(GameObject attacker, int damage)
        {
            takeHit(attacker, damage);
        }

        public void EnemyHitWithRpg(GameObject attacker, int damage)
        {
            takeHit(attacker, damage);
        }

        public void EnemyHitWithGernade(GameObject attacker, int damage)
        {
            takeHit(attacker, damage);
        }

        /// <summary>
        /// The player has left a flame. Flames set nothing burning on a player, so nothing is left
        /// to stop.
        /// </summary>
        public void stopFlameEffect()
        {
        }

        /// <summary>
        /// A dead player takes no more hits. PlayerAnimatorController.CheckHealth takes the damage,
        /// updates the bars, and at 0 ends the player's match: online the attacker is credited,
        /// offline the match is over.
        /// </summary>
        void takeHit(GameObject attacker, int damage)
        {
            PlayerAnimatorController pac = GetComponent<PlayerAnimatorController>();
            if (pac.PlayerStats.health <= 0)
            {
                return;
            }

            pac.CheckHealth(damage, attacker);
        }
    }
}
