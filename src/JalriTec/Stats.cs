using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A character's fighting values. Health 100 is a full bar.
    /// </summary>
    public class Stats : MonoBehaviour
    {
        public int health = 100;
        public int damage = 10;
        public float attack_speed = 1;
        public float move_speed = 1;
        [Tooltip("Reach of the weapon in hand.")]
        public float weapon_reach = 2;
    }
}
