using System;
using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A weapon kit: the animator controller and sounds to fight with, the stats it gives, and the
    /// weapon and shield models, which sit on their pickup until a character takes them.
    /// </summary>
    [Serializable]
    public class Equipment
    {
        public RuntimeAnimatorController controller;
        public AudioClip[] attackSounds;
        public AudioClip[] attackHitSounds;
        public AudioClip[] blockSounds;
        public float range = 2;
        public float attack_speed = 1;
        public int damage = 10;
        public Transform weapon;
        public Transform shield;
        public bool set = false;

        private Transform m_Holder;

        /// <summary>
        /// Remembers the pickup that holds the models, so that drop can put them back on it.
        /// </summary>
        public void initialize()
        {
            if (weapon)
            {
                m_Holder = weapon.parent;
            }
            else if (shield)
            {
                m_Holder = shield.parent;
            }
        }

        /// <summary>
        /// Puts the models back on their pickup, moved to position, and lets it be taken again.
        /// </summary>
        public void drop(Vector3 position)
        {
            if (m_Holder)
            {
                m_Holder.position = position;
                if (weapon)
                {
                    weapon.SetParent(m_Holder, false);
                }
                if (shield)
                {
                    shield.SetParent(m_Holder, false);
                }
            }
            set = false;
        }

        /// <summary>
        /// Lets an Equipment be tested directly in conditions; true for any non-null reference.
        /// </summary>
        public static implicit operator bool(Equipment exists)
        {
            return exists != null;
        }
    }
}
