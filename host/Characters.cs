// The playable characters, as the CharacterInfo assets and the player prefab of the project would hold
// them (the assets are not here): fifteen characters, 0 free, 1 to 9 unlocked by kills, 10 to 14 by
// purchase with a special ability, each with a blank texture and material.
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] Products = { "sbr.epic2", "sbr.epic1", "sbr.epic3", "sbr.epic4", "sbr.epic5" };
    static readonly CharacterInfo.SpecialAbility[] Abilities =
    {
        CharacterInfo.SpecialAbility.HEALTHBONUS, CharacterInfo.SpecialAbility.DAMAGEBONUS, CharacterInfo.SpecialAbility.FLASHPUNCH,
        CharacterInfo.SpecialAbility.HEALTHBONUS, CharacterInfo.SpecialAbility.DAMAGEBONUS
    };

    /// <summary>The scene's CharacterInfoManager with the fifteen characters.</summary>
    public static CharacterInfoManager Characters()
    {
        var manager = new GameObject("CharacterInfoManager").AddComponent<CharacterInfoManager>();
        GameObject player = PlayerPrefab();
        manager.characters = new CharacterInfo[15];
        for (int i = 0; i < manager.characters.Length; i++)
        {
            CharacterInfo c = ScriptableObject.CreateInstance<CharacterInfo>();
            c.name = "Stickman " + (i + 1);
            c.texture = new Texture2D { name = c.name };
            c.p_material = new Material { name = c.name, mainTexture = c.texture };
            c.Player = player;
            c.isUnlockedByKills = i >= 1 && i <= 9;
            c.unlockAtKills = c.isUnlockedByKills ? 10 * i : 0;
            c.isUnlockedByIAP = i >= 10;
            if (c.isUnlockedByIAP)
            {
                c.iapPrice = 1.99f;
                c.iapKey = Products[i - 10];
                c.haveSpecialAbility = true;
                c.specialAbilityType = Abilities[i - 10];
                c.specialAbilityName = c.specialAbilityType.ToString();
                c.specialAbilityDescprition = c.specialAbilityType.ToString();
            }
            manager.characters[i] = c;
        }
        return manager;
    }
}
