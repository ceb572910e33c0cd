// Weapons in play: picking up, selecting, firing each weapon with its ammo and reload,
// projectiles and blasts, through the "TutorialMode" scene as the host builds it (levels 4 and 7 to 10 hold
// the weapons), driven as a player would.
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// Each test opens a level through Level or Armed, drives it with Run command strings (presses,
/// taps, waits and messages sent to named objects), then asserts on scene objects, their components
/// and the static counters in GameConstants. Every lookup goes through Find by scene name, so the
/// tests hang on names such as "Player(Clone)", "Slot0" or "Bullet(Clone)". Timed behaviour is
/// checked by bracketing: a wait just short of the expected moment asserts nothing has happened
/// yet, and a short further wait asserts that it has.
/// </summary>
public class WeaponTests : BattleTest
{
    /// <summary>
    /// Looked up afresh on each call, so it finds the player spawned by whichever level was opened
    /// last, as in the test that reopens level 8 after level 9.
    /// </summary>
    static GameObject Player() { return Find("Player(Clone)"); }

    static AmmoController Ammo() { return Player().GetComponent<AmmoController>(); }

    static int Health(string name) { return Find(name).GetComponent<Stats>().health; }

    /// <summary>
    /// Returns the sprite name shown in slot i; a slot nothing has filled reads "EmptySlot".
    /// </summary>
    static string Slot(int i) { return Find("Slot" + i).GetComponent<Image>().sprite.name; }

    /// <summary>Opens the level, hands the controls over and picks up the weapons lying there.</summary>
    static void Armed(int level, params string[] pickups)
    {
        // Set before Level so the level is loaded with the shooting tutorial already chosen.
        PreferenceManager.setShootingTutorial();
        Level(level);
        // The tests that pick weapons up by hand also wait these two seconds after Level before
        // the first pickup message.
        Run("wait 2");
        // Each pickup is a trigger entry by the player on "Level<level>/<pickup>"; Armed(9,
        // "Pistol", "Gernade") sends to Level9/Pistol, then Level9/Gernade, so slots fill in
        // argument order.
        foreach (string pickup in pickups) Run("send Level" + level + "/" + pickup + " OnTriggerEnter Player(Clone)");
        Run("wait 0.1");
    }

    /// <summary>Holds the fire button, and the firing animation takes the gun.</summary>
    static void Fire() { Run("down FireButton", "send Player(Clone) gunTaken", "wait 0.1"); }

    [Fact]
    public void ARocketTakesAWholeEnemyDownAndItLeavesTheLevel()
    {
        Armed(8, "RocketLauncher");
        Fire();
        Run("send Rocket(Clone) OnCollisionEnter Enemy1");
        AiController enemy = Find("Enemy1").GetComponent<AiController>();
        Assert.Equal(0, Health("Enemy1"));
        // Only the prefix is checked, since the hit state carries a suffix such as the "0" in the
        // player's "TakeHit0".
        Assert.StartsWith("TakeHit", enemy.botAnim.lastState);
        Assert.Equal(0, enemy.healthUI.scaleX);
        Assert.True(enemy.isDead);
        Assert.False(enemy.enabled);
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, enemy.ragDoll.state);
        Assert.Equal(2, GameConstants.aliveCount);
        Assert.NotNull(Find("RocketExplosion(Clone)"));
        // The next rocket, on an enemy already down, counts no second death.
        KnockDown("Enemy2");
        Run("wait 1", "send Rocket(Clone) OnCollisionEnter Enemy2");
        Assert.Equal(1, GameConstants.aliveCount);
        Assert.Equal(2, GameConstants.playerKillCount);
        // A rocket on the player plays his hit.
        Run("wait 1", "up FireButton", "wait 1.1", "send Rocket(Clone) OnCollisionEnter Player(Clone)");
        Assert.Equal("TakeHit0", Player().GetComponent<Animator>().lastState);
    }

    [Fact]
    public void WalkingIntoAWeaponTakesItWithItsAmmoAnEnemyOnlyKnocksItAwayAFriendlyBodyTakesTheAmmo()
    {
        Armed(7, "Pistol");
        Assert.Null(Find("Level7/Pistol"));
        // One pistol in level 7 leaves pistleAmmo at 10000.
        Assert.Equal(10000, Ammo().pistleAmmo);
        Assert.Single(Player().GetComponent<PlayerController>().pistolPickUp.played);
        Assert.NotNull(Find("AutoAim"));
        Assert.NotNull(Find("pickUp(Clone)"));
        Assert.Equal(1, Achieved(AchievementInfo.AchievementType.PICKUPS));

        Armed(9);
        // An enemy's Reach collider removes the grenade from the level, yet GernadeAmmo stays 0:
        // the enemy only knocks it away.
        Run("send Level9/Gernade OnTriggerEnter Enemy1/Reach");
        Assert.Null(Find("Level9/Gernade"));
        Assert.Equal(0, Ammo().GernadeAmmo);
        // A friendly body (a player's enemy collider) takes the ammo without a slot.
        Run("send Level9/CrossBow OnTriggerEnter Player(Clone)/EnemyCollider");
        Assert.Null(Find("Level9/CrossBow"));
        Assert.Equal(30, Ammo().CrossBowAmmo);
        // The gun pickup sound plays once, for the crossbow taken by the player's own collider.
        Assert.Single(Player().GetComponent<PlayerController>().gunPickUp.played);
        Assert.Equal("EmptySlot", Slot(0));
    }

    [Fact]
    public void EachWeaponTakesAFreeSlotWithItsAmmoLabelButASecondOfAHeldOneGetsNone()
    {
        // SparePistol is a second pistol; Slot2 staying "EmptySlot" shows the duplicate took no
        // slot of its own.
        Armed(10, "Pistol", "FireExtinguisher", "SparePistol");
        Assert.Equal("Pistol", Slot(0));
        // Only the first weapon picked up is highlighted as selected.
        Assert.NotNull(Find("Slot0/Highlight"));
        Assert.Equal("FireExtinguisher", Slot(1));
        Assert.Null(Find("Slot1/Highlight"));
        Assert.Equal("EmptySlot", Slot(2));
        // With two pistols taken, Slot0's label reads 20000, where one pistol in level 7 leaves
        // the count at 10000.
        Assert.Equal("20000", Find("Slot0/Ammo").GetComponent<Text>().text);
        Assert.Equal("15", Find("Slot1/Ammo").GetComponent<Text>().text);
    }

    [Fact]
    public void TappingASlotSelectsItsGunButNotDuringAReload()
    {
        Armed(9, "Pistol", "Gernade");
        Run("tap Slot1");
        Assert.NotNull(Find("Slot1/Highlight"));
        Assert.Null(Find("Slot0/Highlight"));
        Assert.NotNull(Find("FireButton"));
        Assert.True(Player().transform.Find("Back/Gernade").gameObject.activeSelf);
        Assert.Equal("Gernade", Player().GetComponent<InventoryGunController>().gun.name);

        Fire();
        // Throwing the grenade starts a reload, and a tap on Slot0 during it neither moves the
        // highlight nor changes the gun.
        Assert.True(GameConstants.isReload);
        Run("tap Slot0");
        Assert.Null(Find("Slot0/Highlight"));
        Assert.Equal("Gernade", Player().GetComponent<InventoryGunController>().gun.name);
    }

    [Fact]
    public void AHealthKitHealsTwentyOnceButNotAtFullHealth()
    {
        Armed(6, "HealthKit");
        Assert.Equal("HealthKit", Slot(0));
        Run("tap Slot0");
        // At full health, tapping the kit leaves it in its slot and only shows this text, which is
        // blank again after five seconds.
        Assert.Equal("Health Already 100%", Find("Slot0/HealthText").GetComponent<Text>().text);
        Assert.Equal("HealthKit", Slot(0));
        Run("wait 5");
        Assert.Equal("", Find("Slot0/HealthText").GetComponent<Text>().text);

        // After the enemy's hit, tapping the kit uses it up: health ends at 80 and Slot0 empties.
        Run("send Enemy1 AttackHitEvent 1 40", "tap Slot0");
        Assert.Equal(80, Health("Player(Clone)"));
        // The bar's x scale of 0.8 is 80 health as a fraction of the full 100 the text above
        // refers to.
        Assert.Equal(0.8f, Find("PlayerHealth").transform.localScale.x, 3);
        Assert.Equal("EmptySlot", Slot(0));
    }

    [Fact]
    public void ThePlayerHoldsTheEmptyHandUntilTheFirstGunIsTaken()
    {
        Level(7);
        Run("wait 0.1");
        InventoryGunController guns = Player().GetComponent<InventoryGunController>();
        // Before any pickup, index 0 holds a placeholder gun named "Temp".
        Assert.Equal(0, guns.currentIndex);
        Assert.Equal("Temp", guns.gun.name);
        Run("wait 2", "send Level7/Pistol OnTriggerEnter Player(Clone)");
        // The pistol lands at index 2, its fire controller becomes the active one, and the Firing
        // hash switches to the pistol's "pPistolFire".
        Assert.Equal(2, guns.currentIndex);
        Assert.Same(guns.guns[2].fireController, guns.fireController);
        Assert.Equal(Animator.StringToHash("pPistolFire"), HashIDs.Firing);
    }

    [Fact]
    public void FireShowsTheGunInHandWhileHeldAndNothingFiresOnceTheAmmoIsGone()
    {
        Armed(8, "RocketLauncher");
        GameObject hand = Player().transform.Find("Hand/RocketLauncher").gameObject;
        Animator anim = Player().GetComponent<Animator>();
        Fire();
        // The rocket launcher shows in the hand while fire is held and is hidden again within 1.5
        // s of letting go.
        Assert.True(hand.activeSelf);
        Assert.True(anim.GetBool(HashIDs.Firing));
        Run("up FireButton", "wait 1.5");
        Assert.False(hand.activeSelf);

        Fire();
        // Forty seconds of held fire spends all the rockets; a fresh press after that sets no
        // Firing flag and spawns no rocket.
        Run("wait 40");
        Assert.Equal(0, Ammo().RocketAmmo);
        Run("down FireButton", "wait 3");
        Assert.False(anim.GetBool(HashIDs.Firing));
        Assert.False(hand.activeSelf);
        Assert.Null(Find("Rocket(Clone)"));
    }

    [Fact]
    public void APistolShootsOnlyOnceTheGunIsTakenAndReloadsAfterSixShots()
    {
        Armed(7, "Pistol");
        // Holding fire for 0.3 s spawns nothing; the bullet comes only with the gunTaken message.
        Run("down FireButton", "wait 0.3");
        Assert.Null(Find("Bullet(Clone)"));
        Run("send Player(Clone) gunTaken");
        BulletController bullet = Find("Bullet(Clone)").GetComponent<BulletController>();
        Assert.Same(Player(), bullet.attackerObj);
        Assert.Equal(30, bullet.damage);
        // The bullet leaves at 40 along z, compared to one decimal place.
        Assert.Equal(40, bullet.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.NotNull(Find("Shell(Clone)"));
        Run("wait 0.6");
        // 10000 less 6 is 9994: six shots, then the pReload trigger.
        Assert.Equal(9994, Ammo().pistleAmmo);
        Assert.Equal("pReload", Player().GetComponent<Animator>().lastTrigger);
        Run("wait 0.8");
        // 1.4 s after gunTaken no shot has been fired since the sixth; by 1.8 s firing has
        // resumed.
        Assert.Equal(9994, Ammo().pistleAmmo);
        Run("wait 0.4");
        Assert.True(Ammo().pistleAmmo < 9994);
    }

    [Fact]
    public void AGrenadeIsThrownAndWhileFireIsHeldOneEveryFiveSecondsAndLettingGoPausesTheCountdown()
    {
        Armed(9, "Gernade");
        Fire();
        Assert.NotNull(Find("Grenade(Clone)"));
        Assert.Equal(29, Ammo().GernadeAmmo);
        // The first grenade is thrown at once (30 to 29) and sets the gReload trigger.
        Assert.Equal("gReload", Player().GetComponent<Animator>().lastTrigger);
        // The next throws come about five seconds apart, each checked 0.2 s before and after:
        // still 29 at 4.8 s, 28 at 5.2 s, 27 by 10.2 s.
        Run("wait 4.8");
        Assert.Equal(29, Ammo().GernadeAmmo);
        Run("wait 0.4");
        Assert.Equal(28, Ammo().GernadeAmmo);
        Run("wait 4.6");
        Assert.Equal(28, Ammo().GernadeAmmo);
        Run("wait 0.4");
        Assert.Equal(27, Ammo().GernadeAmmo);
        // Letting go puts the grenade away mid-countdown; pressed again, the countdown goes on.
        Run("up FireButton", "wait 10");
        Fire();
        Run("wait 4");
        Assert.Equal(26, Ammo().GernadeAmmo);
    }

    [Fact]
    public void TheFlamethrowerBurnsEnemiesInItsFlameAndUsesAUnitASecond()
    {
        Armed(10, "FireExtinguisher");
        Fire();
        Assert.NotNull(Find("Flame"));
        Assert.True(Find("Hand/FireExtinguisher").GetComponent<AudioSource>().isPlaying);
        Run("send Flame OnTriggerEnter Enemy1", "send Flame OnTriggerExit Enemy1");
        // Entering and leaving the flame once leaves Enemy1 at 70 health.
        Assert.Equal(70, Health("Enemy1"));
        Run("wait 1.1");
        // Level 10's extinguisher slot reads 15, so 14 after 1.1 s of flame is one unit for that
        // second.
        Assert.Equal(14, Ammo().flameThrowerAmmoCount);
    }

    [Fact]
    public void AReloadMutesTheGunAndHoldsFireForItsAnimation()
    {
        Level(4);
        // Level 4's gun lies at the scene root as "Gun", not under a Level4 parent.
        Run("wait 2", "send Gun OnTriggerEnter Player(Clone)", "wait 0.1");
        Fire();
        Run("wait 1");
        AudioSource shot = Player().transform.Find("Hand/AK47").GetComponent<AudioSource>();
        Assert.Equal("aReload", Player().GetComponent<Animator>().lastTrigger);
        Assert.True(GameConstants.isReload);
        Assert.True(shot.mute);
        int ammo = Ammo().AmmoCount;
        // The count is frozen for the first half second after the check and has dropped again once
        // isReload clears, when the shot sound is unmuted.
        Run("wait 0.5");
        Assert.Equal(ammo, Ammo().AmmoCount);
        Run("wait 0.5");
        Assert.False(GameConstants.isReload);
        Assert.True(Ammo().AmmoCount < ammo);
        Assert.False(shot.mute);
    }

    [Fact]
    public void AGunnersBulletsHurtThePlayerAndTheFourthEndsTheLevelOnce()
    {
        Level(7);
        Run("wait 2", "send Enemy2 StartFiring", "wait 2.9");
        // The bullet is still there 2.9 s after the order to fire and gone 0.2 s later.
        Assert.NotNull(Find("Bullet(Clone)"));
        Run("wait 0.2");
        Assert.Null(Find("Bullet(Clone)"));

        Run("send Enemy2 StartFiring", "send Bullet(Clone) OnCollisionEnter Player(Clone)");
        // From the full 100 the kit test shows, one bullet leaves 70; two more leave 10, and the
        // fourth takes the player to 0.
        Assert.Equal(70, Health("Player(Clone)"));
        Assert.Null(Find("Bullet(Clone)"));
        Assert.NotNull(Find("CFX2_BloodHeavy(Clone)"));
        for (int i = 0; i < 2; i++) Run("send Enemy2 StartFiring", "send Bullet(Clone) OnCollisionEnter Player(Clone)");
        // Two bullets fired and both striking leave the death sound played once, so a hit after
        // death does not replay it.
        Run("send Enemy2 StartFiring", "send Enemy2 StartFiring");
        Run("send Bullet(Clone) OnCollisionEnter Player(Clone)", "send Bullet(Clone) OnCollisionEnter Player(Clone)");
        Assert.Single(Player().GetComponent<PlayerController>().death.played);
        Assert.Equal(0, Health("Player(Clone)"));
        Assert.Null(Find("HUD"));
        Assert.Equal(MenuManager.MenuStates.LEVELFAILED, Menu());
    }

    [Fact]
    public void AGrenadeOrRocketBurstsAfterItsFuseAndItsGrowingBlastTakesDownWhatItReaches()
    {
        Armed(9, "Gernade");
        Fire();
        Run("up FireButton");
        GameObject grenade = Find("Grenade(Clone)");
        // The fuse is between 2.6 and 3 s after release: the explosion shows, the body hides and
        // the collider grows to 11 wide.
        Run("wait 2.6");
        Assert.False(grenade.transform.Find("Explosion").gameObject.activeSelf);
        Run("wait 0.4");
        Assert.True(grenade.transform.Find("Explosion").gameObject.activeSelf);
        Assert.False(grenade.transform.Find("Body").gameObject.activeSelf);
        Assert.Single(grenade.GetComponent<AudioSource>().played);
        Assert.Equal(11, grenade.GetComponent<BoxCollider>().size.x);
        Stats enemy = Find("Enemy1").GetComponent<Stats>(), player = Player().GetComponent<Stats>();
        // The same enemy entered twice still counts one kill, and the player inside the blast is
        // taken to 0 as well.
        Run("send Grenade(Clone) OnTriggerEnter Enemy1/BlastTarget", "send Grenade(Clone) OnTriggerEnter Enemy1/BlastTarget",
            "send Grenade(Clone) OnTriggerEnter Player(Clone)");
        Assert.Equal(0, enemy.health);
        Assert.Equal(1, GameConstants.playerKillCount);
        Assert.Equal(0, player.health);
        Run("wait 1.5");
        Assert.Null(Find("Grenade(Clone)"));

        Armed(8, "RocketLauncher");
        Fire();
        Run("up FireButton", "wait 2.75", "send Rocket(Clone) OnTriggerEnter Enemy2");
        Assert.Equal(0, Health("Enemy2"));
        // The kill count reads 1 again, not 2, so it does not carry over from the grenade part in
        // level 9.
        Assert.Equal(1, GameConstants.playerKillCount);
        Assert.Equal(2, GameConstants.aliveCount);
        Run("wait 2");
        // Enemy2, taken down by the rocket's blast, is gone from the scene within two seconds.
        Assert.Null(Find("Enemy2"));
    }

    [Fact]
    public void TheWeaponsAnimationEventsPlayTheirSoundsAndTurnTheMuzzleOffAndOn()
    {
        Armed(7, "Pistol");
        // With only the pistol picked up, these sound events still play the grenade's and rocket
        // launcher's audio in the hand.
        Run("send Player(Clone) GernadeSound", "send Player(Clone) RocketLauncherSound");
        Assert.Single(Player().transform.Find("Hand/Gernade").GetComponent<AudioSource>().played);
        Assert.Single(Player().transform.Find("Hand/RocketLauncher").GetComponent<AudioSource>().played);
        // "DisbaleGunMuzzle" is sent as spelled; it hides the pistol's muzzle, and
        // EnableGunMuzzleAfterDelay brings it back between 0.4 and 0.6 s later.
        Run("down FireButton", "send Hand/Pistol DisbaleGunMuzzle");
        Assert.Null(Find("Hand/Pistol/Muzzle"));
        Run("send Hand/Pistol EnableGunMuzzleAfterDelay", "wait 0.4");
        Assert.Null(Find("Hand/Pistol/Muzzle"));
        Run("wait 0.2");
        Assert.NotNull(Find("Hand/Pistol/Muzzle"));
    }

    [Fact]
    public void ARemotePlayersFiringMessagesTakeItsGunOffItsBackAndPutItAway()
    {
        Armed(7, "Pistol");
        GameObject back = Player().transform.Find("Back/Pistol").gameObject;
        Assert.True(back.activeSelf);
        // startFiring takes the pistol off the back and enables RemoteFiringController; after
        // gunTaken, stopFiring leaves PlayerControl.gunTaken false.
        Run("send Player(Clone) startFiring");
        Assert.False(back.activeSelf);
        Assert.True(Player().GetComponent<RemoteFiringController>().enabled);
        Run("send Player(Clone) gunTaken", "send Player(Clone) stopFiring");
        Assert.False(Player().GetComponent<PlayerControl>().gunTaken);
    }
}
