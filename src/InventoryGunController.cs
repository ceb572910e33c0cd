/*
 * Tracks which held weapon a character uses and shows it in hand while firing or as a model on the
 * back otherwise. When a weapon is chosen, locally or through the weaponChanged RPC, guns is
 * searched by weapon name, and the match's gun object and FireController become current.
 * firingStatus fires through that FireController, and EnableBackWeapon checks its type flags
 * before showing the matching back model. The increaseHealth RPC applies healing and resizes both
 * health bars.
 */
using JalriTec;
using UnityEngine;

public class InventoryGunController : MonoBehaviour
{
	private PhotonView p_view;

	public HealthUI healthUI;

	public FireController fireController;

	public GameObject gun;

	public WeaponInfo[] guns;

	/// <summary>
	/// -1 until a weapon has been chosen; afterwards the index into guns of the current weapon.
	/// </summary>
	public int currentIndex = -1;

	private MainMenuManger menu;

	public GameObject akModel;

	public GameObject FlameModel;

	public GameObject CrossBowModel;

	public GameObject RocketModel;

	public GameObject GernadeModel;

	public GameObject PistolModel;

	private float useFlameThrower;

	private float flameThrowerRate = 1f;

	/// <summary>
	/// Last weapon shown on the back, reused by firingStatus when firing stops.
	/// </summary>
	private WeaponInfo.weaponName WpnName;

	private void Start()
	{
		menu = Object.FindObjectOfType<MainMenuManger>();
		// p_view has to be set before weaponCategoryChanged runs, since setJoyStick reads it.
		p_view = GetComponent<PhotonView>();
		if (guns.Length > 0)
		{
			// guns[0].name is the weaponName enum field that WeaponInfo declares with new, not the
			// object's name, so the first entry is selected at start.
			weaponCategoryChanged(guns[0].name);
		}
	}

	public void firingStatus(bool isFiring)
	{
		if (isFiring)
		{
			akModel.SetActive(false);
			CrossBowModel.SetActive(false);
			FlameModel.SetActive(false);
			GernadeModel.SetActive(false);
			PistolModel.SetActive(false);
			RocketModel.SetActive(false);
			gun.SetActive(true);
			fireController.setCylinder(true);
			fireController.fireBullets();
			return;
		}
		// On release the hand gun stays visible only during a reload; the back model comes back
		// only outside tutorial mode and when not reloading.
		fireController.setCylinder(false);
		if (GameConstants.isReload)
		{
			gun.SetActive(true);
		}
		else
		{
			gun.SetActive(false);
		}
		if (!GameConstants.isTutorialMode && !GameConstants.isReload)
		{
			EnableBackWeapon(WpnName);
		}
	}

	public void DoFiringAfterDelay()
	{
	}

	public void EnableBackWeapon(WeaponInfo.weaponName name)
	{
		WpnName = name;
		// A model appears only when the name agrees with the current FireController's type flag;
		// if no branch matches, the models keep their previous state, which after firing means all
		// hidden.
		if (WpnName == WeaponInfo.weaponName.AK47 && fireController.isAssult)
		{
			akModel.SetActive(true);
			CrossBowModel.SetActive(false);
			FlameModel.SetActive(false);
			GernadeModel.SetActive(false);
			PistolModel.SetActive(false);
			RocketModel.SetActive(false);
		}
		else if (WpnName == WeaponInfo.weaponName.CrossBow && fireController.isCrossBow)
		{
			CrossBowModel.SetActive(true);
			akModel.SetActive(false);
			FlameModel.SetActive(false);
			GernadeModel.SetActive(false);
			PistolModel.SetActive(false);
			RocketModel.SetActive(false);
		}
		else if (WpnName == WeaponInfo.weaponName.FireExtinguisher && fireController.isFire)
		{
			FlameModel.SetActive(true);
			akModel.SetActive(false);
			CrossBowModel.SetActive(false);
			GernadeModel.SetActive(false);
			PistolModel.SetActive(false);
			RocketModel.SetActive(false);
		}
		else if (WpnName == WeaponInfo.weaponName.Gernade && fireController.isGernade)
		{
			GernadeModel.SetActive(true);
			akModel.SetActive(false);
			CrossBowModel.SetActive(false);
			FlameModel.SetActive(false);
			PistolModel.SetActive(false);
			RocketModel.SetActive(false);
		}
		else if (WpnName == WeaponInfo.weaponName.Pistol && fireController.isPistle)
		{
			PistolModel.SetActive(true);
			akModel.SetActive(false);
			CrossBowModel.SetActive(false);
			FlameModel.SetActive(false);
			GernadeModel.SetActive(false);
			RocketModel.SetActive(false);
		}
		else if (WpnName == WeaponInfo.weaponName.RocketLauncher && fireController.isRocket)
		{
			RocketModel.SetActive(true);
			akModel.SetActive(false);
			CrossBowModel.SetActive(false);
			FlameModel.SetActive(false);
			GernadeModel.SetActive(false);
			PistolModel.SetActive(false);
		}
	}

	[PunRPC]
	public void weaponChanged(string data)
	{
		WeaponInfo.weaponName name = JsonController.GetValueFromJSON<WeaponInfo.weaponName>(data);
		weaponCategoryChanged(name);
	}

	[PunRPC]
	public void increaseHealth(string data)
	{
		float health = JsonController.GetValueFromJSON<float>(data);
		Stats stats = GetComponent<Stats>();
		GameUtils.IncreaseHealth(stats, health);
		if (healthUI)
		{
			// Health is shown as a fraction of the starting health, e.g. 60 of 100 gives a bar
			// scaled to 0.6 on X.
			float healthFraction = (float)stats.health / (float)GetComponent<PlayerAnimatorController>().initialHealth;
			healthUI.scaleX = healthFraction;
			Vector3 localScale = Object.FindObjectOfType<HudContol>().playerHealth.localScale;
			localScale.x = healthFraction;
			Object.FindObjectOfType<HudContol>().playerHealth.localScale = localScale;
		}
	}

	public void weaponCategoryChanged(WeaponInfo.weaponName name)
	{
		for (int i = 0; i < guns.Length; i++)
		{
			// The first entry with the name wins and the loop stops; if none matches, the current
			// weapon, index and controls stay unchanged.
			if (guns[i].name == name)
			{
				gun = guns[i].gameObject;
				fireController = guns[i].fireController;
				currentIndex = i;
				if (name == WeaponInfo.weaponName.AK47)
				{
					HashIDs.toShooting();
					setJoyStick(true);
				}
				else if (name == WeaponInfo.weaponName.FireExtinguisher)
				{
					HashIDs.toFlameThrower();
					setJoyStick(true);
				}
				else if (name == WeaponInfo.weaponName.Pistol)
				{
					HashIDs.toPistol();
					setJoyStick(true);
				}
				else if (name == WeaponInfo.weaponName.Temp)
				{
					setJoyStick(false);
				}
				else if (name == WeaponInfo.weaponName.CrossBow)
				{
					HashIDs.toCrossBow();
					setJoyStick(true);
				}
				else if (name == WeaponInfo.weaponName.Gernade)
				{
					HashIDs.toGernade();
					setJoyStick(true);
				}
				else if (name == WeaponInfo.weaponName.RocketLauncher)
				{
					HashIDs.toRocketLauncher();
					setJoyStick(true);
				}
				break;
			}
		}
	}

	private void setJoyStick(bool status)
	{
		// Only the locally owned view touches the joystick, so remote copies running the
		// weaponChanged RPC leave the local UI alone.
		if (p_view.isMine)
		{
			menu.joyStick.SetActive(status);
		}
	}

	public void SetWeaponBasedOnIndex(int index)
	{
		// Unlike weaponCategoryChanged, this swaps only the gun and controller, with no animator
		// mode or joystick update; index must lie inside guns.
		if (index == currentIndex)
		{
			return;
		}
		currentIndex = index;
		gun = guns[currentIndex].gameObject;
		fireController = guns[currentIndex].fireController;
	}
}
