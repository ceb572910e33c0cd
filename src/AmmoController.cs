/*
 * Mirrors per-weapon ammo counts into UI Text labels every frame. Each weapon has an int count and
 * a playerHas flag, and Update writes a count to its label only while that flag is true, so a
 * weapon's label keeps its last text while the flag is false. The counts and flags are public and
 * are set from outside, and this class only displays them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoController : MonoBehaviour {

    public Text assultCount;
    public Text pistleCount;
    public Text flameThrowerCount;
    public Text rocketCount;
    public Text gernadeCount;
    public Text crossBowCount;

    /// <summary>
    /// Assault ammo, shown in assultCount while playerHasAssult is true.
    /// </summary>
    public int AmmoCount;
    public bool playerHasAssult;
    public int AmmoIncrement=10000;

    public int pistleAmmo;
    public int pistleAmmoIncrement= 10000;

    public int RocketAmmo;
    public int RocketAmmoIncrement=30;


    public int GernadeAmmo;
    public int GernadeAmmoIncrement=30;

    public int CrossBowAmmo;
    public int CrossBowAmmoIncrement=30;

    public int flameThrowerAmmoCount;
    public int flameThrowerAmmoIncrement=15;

    public bool playerHasPistle;
    public bool playerHasFlameThrower;
    public bool playerHasRocket;
    public bool playerHasGernade;
    public bool playerHasCrossBow;




    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // A label's Text is read only when its flag is true, so a label needs to be assigned only
        // if its weapon flag can become true.
        if (playerHasPistle) {
            pistleCount.text = pistleAmmo.ToString();
        }
        if (playerHasAssult) {
            assultCount.text = AmmoCount.ToString();
        }
        if (playerHasFlameThrower)
        {
            flameThrowerCount.text = flameThrowerAmmoCount.ToString();
        }
        if (playerHasRocket)
        {
            rocketCount.text = RocketAmmo.ToString();
        }
        if (playerHasGernade)
        {
            gernadeCount.text = GernadeAmmo.ToString();
        }
        if (playerHasCrossBow)
        {
            crossBowCount.text = CrossBowAmmo.ToString();
        }


    }
}
