using UnityEngine;

namespace JalriTec
{
    public static class GameUtils
    {
        /// <summary>
        /// Takes the damage off the health, which stops at 0, so a dead character reads 0.
        /// </summary>
        public static void CalculateDamage(Stats stats, float damage)
        {
            stats.health = Mathf.Max(0, stats.health - (int)damage);
        }

        /// <summary>
        /// A melee hit of the kit: the attacker's damage plus the hit's extra damage. A blocked hit
        /// takes nothing.
        /// </summary>
        public static void CalculateDamage(ICharacterProperties target, ICharacterProperties attacker, bool blocking, int perHitAdditionalDamage)
        {
            if (blocking)
                return;

            CalculateDamage(target.stats, attacker.stats.damage + perHitAdditionalDamage);
        }

        /// <summary>
        /// Bullets, rockets, grenades and the storm take health the same way as melee.
        /// </summary>
        public static void EnemyBulletDamage(Stats stats, float damage)
        {
            CalculateDamage(stats, damage);
        }

        /// <summary>
        /// A health kit. The callers cap the result at 100 where they need to.
        /// </summary>
        public static void IncreaseHealth(Stats stats, float health)
        {
            stats.health += (int)health;
        }
    }
}
