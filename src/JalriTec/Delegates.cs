using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// A callback with no arguments: the ragdoll, trigger, lerp and death events.
    /// </summary>
    public delegate void VoidFunc();

    /// <summary>
    /// A hit from attacker; returns whether it landed and tells the attacker through blocking
    /// whether it was blocked.
    /// </summary>
    public delegate bool OnAttackedFunc(ICharacterProperties attacker, int hitType, int perHitAdditionalDamage, ref bool blocking, GameObject attackerObj);

    /// <summary>
    /// The start or end of attacker's attack of the given type.
    /// </summary>
    public delegate void AttackNotifyFunc(ICharacterProperties attacker, int attackType);
}
