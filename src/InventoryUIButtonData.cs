/*
 * Tags a weapon panel button with the category it shows.
 */
using UnityEngine;

public class InventoryUIButtonData : MonoBehaviour
{
	public WeaponInfo.weaponCategory category;
}
