// The rules the combat jobs rest on, through the game's scripts: GameUtils damage and healing as
// AiController, PlayerAnimatorController and InventoryGunController use them, the HashIDs weapon
// selectors against PlayerAnimatorController.onFire, and bullets against PlayerControl.
using System;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    readonly PlayerAnimatorController player;
    readonly HudContol hud;

    public CombatTests()
    {
        hud = new GameObject("HUD").AddComponent<HudContol>();
        hud.enabled = false;
        hud.playerHealth = (RectTransform)new GameObject("PlayerHealth", typeof(RectTransform)).transform;
        hud.playerHealthImage = hud.gameObject.AddComponent<Image>();

        // The local player with the parts its hit and fire paths use; its per-frame input is off.
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<PlayerControl>();
        player = go.AddComponent<PlayerAnimatorController>();
        player.enabled = false;
        player.playerAnim = go.AddComponent<Animator>();
        player.PlayerStats = go.AddComponent<Stats>();
        player.healthUI = go.AddComponent<HealthUI>();
        player.m_AudioMan = go.AddComponent<AudioManagerGAME>();
        player.ragDoll = go.AddComponent<RagdollManager>();
        player.characterRenderInCam = new GameObject("RenderInCam");
        player.pl_Controller = go.AddComponent<PlayerController>();
        player.pl_Controller.enabled = false;
        player.pl_Controller.death = new GameObject("Death").AddComponent<AudioSource>();
        player.pl_Controller.playerData = new PlayerInfo("Me", 0, 0, 0, 0, 0, CharacterInfo.SpecialAbility.NONE);
    }

    [Fact]
    public void MeleeTakesTheHitsDamageAndAHealthKitGivesItBackWithTheBars()
    {
        player.GetHit(1, 40);
        Assert.Equal(60, player.PlayerStats.health);
        Assert.Equal("TakeHit1", player.playerAnim.lastState);
        Assert.Equal(0.6f, player.healthUI.scaleX, 3);
        Assert.Equal(0.6f, hud.playerHealth.localScale.x, 3);

        InventoryGunController guns = player.gameObject.AddComponent<InventoryGunController>();
        guns.enabled = false;
        guns.healthUI = player.healthUI;
        guns.increaseHealth("20");
        Assert.Equal(80, player.PlayerStats.health);
        Assert.Equal(0.8f, hud.playerHealth.localScale.x, 3);
    }

    [Fact]
    public void ABotLosesTheMeleeDamageThenThirtyToABullet()
    {
        GameObject go = new GameObject("Bot");
        go.tag = "NPC";
        AiController bot = go.AddComponent<AiController>();
        bot.enabled = false;
        bot.isEnemy = true;
        bot.botAnim = go.AddComponent<Animator>();
        bot.botStats = go.AddComponent<Stats>();
        bot.healthUI = go.AddComponent<HealthUI>();
        bot.m_AudioMan = go.AddComponent<AudioManagerGAME>();

        bot.GetHit(2, 25, player.gameObject);
        Assert.Equal(75, bot.botStats.health);
        Assert.Equal(0.75f, bot.healthUI.scaleX, 3);

        bot.EnemyHitWithBullet(player.gameObject);
        Assert.Equal(45, bot.botStats.health);
        Assert.Equal(0.45f, bot.healthUI.scaleX, 3);
        Assert.False(bot.isDead);
    }

    [Fact]
    public void EachWeaponSelectorFiresThatWeaponOnly()
    {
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
        player.ammoController.AmmoCount = player.ammoController.pistleAmmo = player.ammoController.CrossBowAmmo = 1;
        player.ammoController.GernadeAmmo = player.ammoController.RocketAmmo = player.ammoController.flameThrowerAmmoCount = 1;
        player.inputController = player.gameObject.AddComponent<PlayerInputController>();
        player.inputController.IsFiring = true;

        foreach (var weapon in weapons)
        {
            foreach (var other in weapons)
                player.playerAnim.SetBool(other.parameter, false);

            weapon.select();
            player.onFire();

            foreach (var other in weapons)
                Assert.Equal(other.parameter == weapon.parameter, player.playerAnim.GetBool(other.parameter));
            Assert.True(player.isFiring);
        }
    }

    [Fact]
    public void BulletsHurtThePlayerAndTheKillingOneEndsTheOfflineMatch()
    {
        GameConstants.isOffLineMode = true;
        MainMenuManger menu = new GameObject("MainMenu").AddComponent<MainMenuManger>();
        menu.enabled = false;
        menu.hud = new GameObject("Hud");
        menu.miniMap = new GameObject("MiniMap");
        menu.LeaderBoard = new GameObject("LeaderBoard");
        menu.LeaderBoard.SetActive(false);
        new GameObject("Achievements").AddComponent<AchievementsManager>().achievements = new AchievementInfo[0];
        new GameObject("Menus").AddComponent<MenuManager>().menus = new[]
        {
            new MenuManager.Menu { state = MenuManager.MenuStates.LEVELFAILED, menuPrefab = Engine.Prefab("LevelFailed") },
        };
        Resources.Register("particleEffects/CFX2_BloodHeavy", Engine.Prefab("Blood"));

        Shoot();
        Assert.Equal(70, player.PlayerStats.health);
        Assert.Equal(0.7f, hud.playerHealth.localScale.x, 3);
        Assert.True(menu.hud.activeSelf);

        Shoot();
        Shoot();
        Shoot();
        Assert.Equal(0, player.PlayerStats.health);
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, player.ragDoll.state);
        Assert.Single(player.pl_Controller.death.played);
        Assert.False(menu.hud.activeSelf);
        Engine.Step();
        Assert.NotNull(GameObject.Find("LevelFailed(Clone)"));

        Shoot();
        Assert.Single(player.pl_Controller.death.played);
    }

    void Shoot()
    {
        BulletController bullet = new GameObject("Bullet").AddComponent<BulletController>();
        Collision hit = new Collision { collider = player.GetComponent<Collider>(), contacts = new ContactPoint[1] };
        bullet.SendMessage("OnCollisionEnter", hit);
    }
}
