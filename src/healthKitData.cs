/*
 * Plain class with private fields for a weapon name and a health amount, and no members that use
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class healthKitData
{
    private WeaponInfo.weaponName name;
    private float health;
}
