using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// What one fighter of the kit knows of another: the player and the NPCs.
    /// </summary>
    public interface ICharacterProperties
    {
        Transform transform { get; }
        Vector3 position { get; }
        Stats stats { get; }
        bool takingHit { get; set; }
        bool isDead { get; }
        AudioManagerGAME audioManager { get; }

        bool attacked(ICharacterProperties attacker, int hitType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerObj);
        void attack_end_notify(ICharacterProperties attacker, int attackType);
    }
}
