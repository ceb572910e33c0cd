/*
 * Fills inventory slots as weapons are picked up and handles the player choosing one. A pickup
 * claims the first free slot unless that weapon already has one, registers the slot's ammo text
 * with the player's AmmoController and auto-selects the first gun. Choosing a slot shows the
 * weapon buttons of its category and, for guns, switches the gun controller locally and on other
 * clients; choosing health sends an increaseHealth RPC to everyone.
 */
using JalriTec;
using UnityEngine;

public class InventoryUIController : MonoBehaviour
{
	public InventoryButtonData[] inventoryButtons;

	public InventoryUIButtonData[] weaponButtons;

	public MainMenuManger menuManager;

	private AmmoController ammoController;

	/// <summary>
	/// Guns picked up so far; it is only ever incremented, so only the first gun is selected
	/// automatically.
	/// </summary>
	private int count;

	private void Start()
	{
	}

	public void weaponPickup(WeaponInfo weaponData)
	{
		ammoController = GameObject.FindGameObjectWithTag("Player").GetComponent<AmmoController>();
		InventoryButtonData inventoryButtonData = availableButton(weaponData.name);
		// Null means the weapon already sits in a slot or no slot is free; the pickup then changes
		// nothing here.
		if (!inventoryButtonData)
		{
			return;
		}
		if (weaponData.name == WeaponInfo.weaponName.Pistol)
		{
			ammoController.pistleCount = inventoryButtonData.ammoText;
			ammoController.playerHasPistle = true;
		}
		if (weaponData.name == WeaponInfo.weaponName.AK47)
		{
			ammoController.assultCount = inventoryButtonData.ammoText;
			ammoController.playerHasAssult = true;
		}
		if (weaponData.name == WeaponInfo.weaponName.FireExtinguisher)
		{
			ammoController.flameThrowerCount = inventoryButtonData.ammoText;
			ammoController.playerHasFlameThrower = true;
		}
		if (weaponData.name == WeaponInfo.weaponName.CrossBow)
		{
			ammoController.crossBowCount = inventoryButtonData.ammoText;
			ammoController.playerHasCrossBow = true;
		}
		if (weaponData.name == WeaponInfo.weaponName.Gernade)
		{
			ammoController.gernadeCount = inventoryButtonData.ammoText;
			ammoController.playerHasGernade = true;
		}
		if (weaponData.name == WeaponInfo.weaponName.RocketLauncher)
		{
			ammoController.rocketCount = inventoryButtonData.ammoText;
			ammoController.playerHasRocket = true;
		}
		inventoryButtonData.onWeaponSelected(weaponData.category, weaponData.name, weaponData.weaponSprite);
		if (weaponData.category == WeaponInfo.weaponCategory.Health)
		{
			inventoryButtonData.setHealth(weaponData.healthValue);
		}
		else if (weaponData.category == WeaponInfo.weaponCategory.Gun)
		{
			count++;
			if (count == 1)
			{
				inventoryButtonData.onSelect();
			}
		}
	}

	private InventoryButtonData availableButton(WeaponInfo.weaponName name)
	{
		// The first pass refuses duplicates, and the second returns the earliest free slot in
		// array order.
		for (int i = 0; i < inventoryButtons.Length; i++)
		{
			if (inventoryButtons[i].getName() == name)
			{
				return null;
			}
		}
		for (int j = 0; j < inventoryButtons.Length; j++)
		{
			if (inventoryButtons[j].isAvailable())
			{
				return inventoryButtons[j];
			}
		}
		return null;
	}

	public void onWeaponSelected(WeaponInfo.weaponCategory category, WeaponInfo.weaponName name)
	{
		inActiveAll();
		enableSelectedButton(category);
		if (category == WeaponInfo.weaponCategory.Gun)
		{
			menuManager.gunController.weaponCategoryChanged(name);
			PhotonView gunView = menuManager.gunController.GetComponent<PhotonView>();
			if (gunView)
			{
				string data = JsonController.GetJSONFromObject(name);
				// The local switch already happened above, so the RPC targets others only;
				// buffering replays it to players who join later.
				gunView.RPC("weaponChanged", PhotonTargets.OthersBuffered, data);
			}
		}
	}

	public void SetPlayerHealthInOffline(int health)
	{
		Stats playerStats = menuManager.gunController.GetComponent<Stats>();
		// Healing is capped at 100 and skipped when already at 100: e.g. 90 plus 20 gives 110,
		// clamped to 100, and a full bar of 1.0.
		if (playerStats && playerStats.health < 100)
		{
			playerStats.health += health;
			if (playerStats.health > 100)
			{
				playerStats.health = 100;
			}
			float scaleX = playerStats.health / 100f;
			Vector3 localScale = Object.FindObjectOfType<HudContol>().playerHealth.localScale;
			localScale.x = scaleX;
			Object.FindObjectOfType<HudContol>().playerHealth.localScale = localScale;
		}
	}

	public int getPlayerHealth()
	{
		// 100 is returned when the gun controller has no Stats.
		int result = 100;
		Stats playerStats = menuManager.gunController.GetComponent<Stats>();
		if (playerStats)
		{
			result = playerStats.health;
		}
		return result;
	}

	public void onHealthSelected(float health)
	{
		PhotonView gunView = menuManager.gunController.GetComponent<PhotonView>();
		if (gunView)
		{
			string data = JsonController.GetJSONFromObject(health);
			// AllBuffered includes this client, so the healing itself is applied by the
			// increaseHealth RPC rather than here.
			gunView.RPC("increaseHealth", PhotonTargets.AllBuffered, data);
		}
	}

	private void inActiveAll()
	{
		for (int i = 0; i < inventoryButtons.Length; i++)
		{
			inventoryButtons[i].unHighlight();
		}
		for (int j = 0; j < weaponButtons.Length; j++)
		{
			weaponButtons[j].gameObject.SetActive(false);
		}
	}

	private void enableSelectedButton(WeaponInfo.weaponCategory category)
	{
		for (int i = 0; i < weaponButtons.Length; i++)
		{
			if (weaponButtons[i].category == category)
			{
				weaponButtons[i].gameObject.SetActive(true);
			}
		}
	}
}
