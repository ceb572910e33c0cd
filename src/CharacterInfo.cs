/*
 * Holds one character's data as a ScriptableObject asset: its name and texture, unlock rules by
 * kill count or in-app purchase, an optional special ability, and the player prefab with its
 * material.
 */
using UnityEngine;

public class CharacterInfo : ScriptableObject {

    public string name;
    public Texture texture;

    public bool isUnlockedByKills;
    public int unlockAtKills;

    public bool isUnlockedByIAP;
    public float iapPrice;
    public string iapKey;

    public bool haveSpecialAbility;
    public string specialAbilityName;
    public string specialAbilityDescprition;
    public SpecialAbility specialAbilityType;

    public GameObject Player;
    public Material p_material;

    public enum SpecialAbility
    {
        NONE,
        HEALTHBONUS,
        DAMAGEBONUS,
        FLASHPUNCH,
        RAGE
    }

}
