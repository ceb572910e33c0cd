/*
 * Describes a pickup weapon and applies it when something walks into it. A Player-tagged collider
 * gets the weapon registered in the inventory, an achievement step, ammo for its type, a pickup
 * sound, auto-aim and an effect spawned above its head. An Enemy-tagged collider whose parent
 * AiController is not flagged as enemy gets ammo and a sound, and the pickup disappears in either
 * Enemy case. StringToWeaponName maps text back to the enum.
 */
using UnityEngine;

public class WeaponInfo : MonoBehaviour
{
	public enum weaponCategory
	{
		Gun,
		Knife,
		Health
	}

	public enum weaponName
	{
		Temp,
		AK47,
		Pistol,
		RampuriChaku,
		FireExtinguisher,
		HealthKit,
		RocketLauncher,
		Gernade,
		CrossBow,
		None
	}

	public FireController fireController;

	public weaponCategory category;

	/// <summary>
	/// Declared with new, so name on a WeaponInfo reference yields this enum instead of the
	/// object's name.
	/// </summary>
	public new weaponName name;

	public Sprite weaponSprite;

	public float healthValue = 20f;

	/// <summary>
	/// Every value except None, so StringToWeaponName falls back to None when no entry matches.
	/// </summary>
	private static weaponName[] weaponNames = new weaponName[9]
	{
		weaponName.Temp,
		weaponName.AK47,
		weaponName.Pistol,
		weaponName.RampuriChaku,
		weaponName.FireExtinguisher,
		weaponName.HealthKit,
		weaponName.RocketLauncher,
		weaponName.Gernade,
		weaponName.CrossBow
	};

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Player"))
		{
			MainMenuManger mainMenuManger = Object.FindObjectOfType<MainMenuManger>();
			fireController.player = col.gameObject;
			// Without a MainMenuManger only fireController.player is set and the pickup stays in
			// place.
			if (mainMenuManger)
			{
				mainMenuManger.inventoryController.weaponPickup(this);
				SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.PICKUPS, 1);
				// Deactivating the object does not stop this method, so the ammo and sound steps
				// below still run.
				base.gameObject.SetActive(false);
				if (name == weaponName.AK47)
				{
					col.GetComponent<AmmoController>().AmmoCount += col.GetComponent<AmmoController>().AmmoIncrement;
					GameConstants.tutorialIncremental++;
					col.gameObject.GetComponent<PlayerController>().gunPickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				if (name == weaponName.Pistol)
				{
					col.GetComponent<AmmoController>().pistleAmmo += col.GetComponent<AmmoController>().pistleAmmoIncrement;
					col.gameObject.GetComponent<PlayerController>().pistolPickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				if (name == weaponName.RocketLauncher)
				{
					col.GetComponent<AmmoController>().RocketAmmo += col.GetComponent<AmmoController>().RocketAmmoIncrement;
					col.gameObject.GetComponent<PlayerController>().rocketPickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				if (name == weaponName.Gernade)
				{
					col.GetComponent<AmmoController>().GernadeAmmo += col.GetComponent<AmmoController>().GernadeAmmoIncrement;
					col.gameObject.GetComponent<PlayerController>().gernadePickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				if (name == weaponName.CrossBow)
				{
					col.GetComponent<AmmoController>().CrossBowAmmo += col.GetComponent<AmmoController>().CrossBowAmmoIncrement;
					col.gameObject.GetComponent<PlayerController>().crossPickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				if (name == weaponName.FireExtinguisher)
				{
					col.GetComponent<AmmoController>().flameThrowerAmmoCount += col.GetComponent<AmmoController>().flameThrowerAmmoIncrement;
					col.gameObject.GetComponent<PlayerController>().flamePickUp.Play();
					col.gameObject.GetComponent<PlayerMovementController>().autoAim.SetActive(true);
				}
				// A health kit adds no ammo and leaves auto-aim untouched; only its sound plays.
				if (name == weaponName.HealthKit)
				{
					col.gameObject.GetComponent<PlayerController>().healthAndFireExtinguisherPickUp.Play();
				}
				Vector3 position = col.gameObject.transform.position;
				position.y += 1f;
				// The pickUp asset is loaded from Resources by path, and the copy appears one unit
				// above the player's position.
				Object.Instantiate(Resources.Load("pickUp"), position, Quaternion.identity);
			}
		}
		else
		{
			if (!col.gameObject.CompareTag("Enemy"))
			{
				return;
			}
			fireController.player = col.gameObject;
			// AI flagged as enemy gets nothing, yet the pickup is still hidden below; colliders
			// with other tags return earlier and leave it in place.
			if (!col.gameObject.GetComponentInParent<AiController>().isEnemy)
			{
				if (name == weaponName.AK47)
				{
					col.GetComponentInParent<AmmoController>().AmmoCount += col.GetComponentInParent<AmmoController>().AmmoIncrement;
				}
				if (name == weaponName.Pistol)
				{
					col.GetComponentInParent<AmmoController>().pistleAmmo += col.GetComponentInParent<AmmoController>().pistleAmmoIncrement;
				}
				if (name == weaponName.RocketLauncher)
				{
					col.GetComponentInParent<AmmoController>().RocketAmmo += col.GetComponentInParent<AmmoController>().RocketAmmoIncrement;
				}
				if (name == weaponName.Gernade)
				{
					col.GetComponentInParent<AmmoController>().GernadeAmmo += col.GetComponentInParent<AmmoController>().GernadeAmmoIncrement;
				}
				if (name == weaponName.CrossBow)
				{
					col.GetComponentInParent<AmmoController>().CrossBowAmmo += col.GetComponentInParent<AmmoController>().CrossBowAmmoIncrement;
				}
				// In this branch a fire extinguisher gets no ammo, only the shared health sound.
				if (name == weaponName.HealthKit || name == weaponName.FireExtinguisher)
				{
					col.gameObject.GetComponentInParent<PlayerController>().healthAndFireExtinguisherPickUp.Play();
				}
				else
				{
					col.gameObject.GetComponentInParent<PlayerController>().gunPickUp.Play();
				}
				Vector3 position = col.gameObject.transform.position;
				position.y += 1f;
				Object.Instantiate(Resources.Load("pickUp"), position, Quaternion.identity);
			}
			base.gameObject.SetActive(false);
		}
	}

	public static weaponName StringToWeaponName(string weaponNameString)
	{
		foreach (weaponName result in weaponNames)
		{
			// Comparison is exact and case-sensitive, e.g. "AK47" gives AK47 but "ak47" gives
			// None.
			if (result.ToString().Equals(weaponNameString))
			{
				return result;
			}
		}
		return weaponName.None;
	}
}
