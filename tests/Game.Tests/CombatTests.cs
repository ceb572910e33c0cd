// The combat rules that the scene tests do not reach, through the game's scripts: the
// online health kit's healing (InventoryGunController.increaseHealth) and the HashIDs weapon selectors
// against PlayerAnimatorController.onFire.
using System;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds a bare HUD and player by hand instead of loading a scene, so each fact calls one script
/// method directly. xUnit makes a new instance for every fact, so these fields start fresh each
/// time.
/// </summary>
public class CombatTests : GameTest
{
    readonly PlayerAnimatorController player;
    readonly HudContol hud;

    public CombatTests()
    {
        hud = new GameObject("HUD").AddComponent<HudContol>();
        // The HUD is disabled so that only the methods a fact calls run on it, not its per-frame
        // updates.
        hud.enabled = false;
        // The HUD's health bar that the heal must rescale; the fact checks it by its x scale.
        hud.playerHealth = (RectTransform)new GameObject("PlayerHealth", typeof(RectTransform)).transform;
        hud.playerHealthImage = hud.gameObject.AddComponent<Image>();

        // The local player with the parts its heal and fire paths use; its per-frame input is off.
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        player = go.AddComponent<PlayerAnimatorController>();
        player.enabled = false;
        player.playerAnim = go.AddComponent<Animator>();
        player.PlayerStats = go.AddComponent<Stats>();
        player.healthUI = go.AddComponent<HealthUI>();
    }

    [Fact]
    public void AHealthKitOnlineHealsThroughTheRpcWithTheBars()
    {
        // Health starts at 60, so a heal of "20" must land at 80.
        player.PlayerStats.health = 60;
        InventoryGunController guns = player.gameObject.AddComponent<InventoryGunController>();
        guns.enabled = false;
        guns.healthUI = player.healthUI;
        // The amount is passed as text, as the online call carries it.
        guns.increaseHealth("20");
        Assert.Equal(80, player.PlayerStats.health);
        // 0.8 is the new 80 as a fraction of 100. The player's bar and the HUD bar must both show
        // it, to three decimals.
        Assert.Equal(0.8f, player.healthUI.scaleX, 3);
        Assert.Equal(0.8f, hud.playerHealth.localScale.x, 3);
    }

    [Fact]
    public void EachWeaponSelectorFiresThatWeaponOnly()
    {
        // Each entry pairs a HashIDs selector with the one animator bool it should make onFire
        // set.
        var weapons = new (Action select, string parameter)[]
        {
            (HashIDs.toShooting, "pFiring"), (HashIDs.toFlameThrower, "pFlameThrow"), (HashIDs.toPistol, "pPistolFire"),
            (HashIDs.toCrossBow, "pCrossBow"), (HashIDs.toGernade, "pGernade"), (HashIDs.toRocketLauncher, "pRocketLauncher"),
        };
        InventoryGunController guns = player.gameObject.AddComponent<InventoryGunController>();
        guns.enabled = false;
        guns.akModel = new GameObject("AK");
        guns.FlameModel = new GameObject("Flame");
        guns.PistolModel = new GameObject("Pistol");
        guns.CrossBowModel = new GameObject("CrossBow");
        guns.GernadeModel = new GameObject("Gernade");
        guns.RocketModel = new GameObject("Rocket");
        guns.gun = new GameObject("Gun");
        guns.fireController = guns.gun.AddComponent<FireController>();
        player.gunController = guns;
        player.ammoController = player.gameObject.AddComponent<AmmoController>();
        player.ammoController.enabled = false;
        // Every ammo count is 1, so no weapon is short of a round when onFire runs.
        player.ammoController.AmmoCount = player.ammoController.pistleAmmo = player.ammoController.CrossBowAmmo = 1;
        player.ammoController.GernadeAmmo = player.ammoController.RocketAmmo = player.ammoController.flameThrowerAmmoCount = 1;
        player.inputController = player.gameObject.AddComponent<PlayerInputController>();
        // IsFiring stands in for a held fire button while onFire reads the input.
        player.inputController.IsFiring = true;

        foreach (var weapon in weapons)
        {
            // All six bools are cleared before each selection, so a bool left set by the previous
            // weapon cannot pass or fail this weapon's check.
            foreach (var other in weapons)
                player.playerAnim.SetBool(other.parameter, false);

            weapon.select();
            player.onFire();

            foreach (var other in weapons)
                Assert.Equal(other.parameter == weapon.parameter, player.playerAnim.GetBool(other.parameter));
            Assert.True(player.isFiring);
        }
    }
}
