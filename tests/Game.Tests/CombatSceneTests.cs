// The player's movement and melee, the enemies' AI and aim, through the "TutorialMode" scene as
// the host builds it, driven as a player would: holds, the stick, drags, and the trigger, collision and
// animation messages that the engine would send.
using System.Linq;
using GameAnalyticsSDK;
using JalriTec;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class CombatSceneTests : BattleTest
{
    /// <summary>
    /// "Player(Clone)" is the name Unity gives an instantiated copy of the Player prefab. Anim and
    /// Health read the Animator and the Stats health of an object found by name.
    /// </summary>
    static GameObject Player() { return Find("Player(Clone)"); }

    static Animator Anim(string name) { return Find(name).GetComponent<Animator>(); }

    static int Health(string name) { return Find(name).GetComponent<Stats>().health; }

    [Fact]
    public void ThePlayersInputFollowsTheHudAndStickOnlyOnceTheLevelHandsItOver()
    {
        Level(3);
        PlayerInputController input = Player().GetComponent<PlayerInputController>();
        // The stick is pushed while PunchButton is held, yet after 1.5 seconds neither reaches the
        // controller. By 2 seconds both do, so the level hands input over somewhere between those
        // times.
        Run("down PunchButton", "stick 0.5 0", "wait 1.5");
        Assert.False(input.IsPunch);
        Assert.Equal(0, input.GetAxis("Horizontal"));
        Run("wait 0.5");
        Assert.True(input.IsPunch);
        Assert.Equal(0.5f, input.GetAxis("Horizontal"));
        // Releasing the button clears IsPunch, so the flag follows the hold and does not latch.
        Run("up PunchButton");
        Assert.False(input.IsPunch);
    }

    [Fact]
    public void TheStickTurnsThePlayerTheWayItPointsFromTheCameraAndMovesIt()
    {
        Level(3);
        // The stick points along x at full tilt, so the player must face the camera's right within
        // 15 degrees and pSide must read 1.
        Run("wait 2", "stick 1 0", "wait 3");
        Vector3 right = Camera.main.transform.right;
        // Zeroing y drops the camera's pitch, so the angle measures only the turn in the
        // horizontal plane.
        right.y = 0;
        Assert.True(Vector3.Angle(right, Player().transform.forward) < 15);
        Assert.True(Anim("Player(Clone)").GetBool("isMove"));
        Assert.Equal(1, Anim("Player(Clone)").GetFloat("pSide"));
        // A stick of (0.1, 0.15) is about 0.18 long. After 1.1 seconds the test expects a
        // deflection this small to leave isMove off.
        Run("stick 0.1 0.15", "wait 1.1");
        Assert.False(Anim("Player(Clone)").GetBool("isMove"));
    }

    [Fact]
    public void DraggingOnTheScreenTurnsThePlayerOnlyWhileTouchingIt()
    {
        Level(3);
        // A drag of 10 along x while touching must turn the yaw by between 3.5 and 6 degrees.
        // Dragging back by -10 must lower it.
        Run("wait 3", "down TouchArea", "drag TouchArea 10 0");
        float yaw = Player().transform.eulerAngles.y;
        Assert.InRange(yaw, 3.5f, 6);
        Run("drag TouchArea -10 0");
        Assert.True(Player().transform.eulerAngles.y < yaw);
        yaw = Player().transform.eulerAngles.y;
        // After the touch is released, a further drag must leave the yaw exactly as it was.
        Run("up TouchArea", "drag TouchArea 10 0");
        Assert.Equal(yaw, Player().transform.eulerAngles.y);
    }

    [Fact]
    public void AJumpLeapsFallsAndTheNextComesHalfASecondAfterLanding()
    {
        Level(3);
        Run("wait 2", "down JumpButton");
        Rigidbody body = Player().GetComponent<Rigidbody>();
        AudioSource voice = Player().GetComponent<AudioSource>();
        // The jump sets an upward velocity of 12 at once and plays one sound. After 0.6 seconds
        // the velocity reads -6.5, falling.
        Assert.Equal(12, body.velocity.y);
        Assert.Single(voice.played);
        Run("wait 0.6");
        Assert.Equal(-6.5f, body.velocity.y);
        Assert.True(Anim("Player(Clone)").GetFloat(HashIDs.JumpFloat) < 5);
        Run("wait 0.6");
        // JumpButton is never released, so at 1.2 seconds there is still one sound and at 1.7
        // there are two. A held button jumps again once the pause after landing has passed.
        Assert.Single(voice.played);
        Run("wait 0.5");
        Assert.Equal(2, voice.played.Count);
    }

    [Fact]
    public void DiveBlockAndDanceHoldTheirMovesAndABlockedBlowDoesNothing()
    {
        PreferenceManager.setLevelsPlayed(5);
        Level(5);
        Animator anim = Anim("Player(Clone)");
        Run("wait 2", "down DiveButton");
        Assert.True(anim.GetBool(HashIDs.DiveRollBool));
        Run("up DiveButton", "down BlockButton");
        Assert.False(anim.GetBool(HashIDs.DiveRollBool));
        Assert.True(anim.GetBool(HashIDs.BlockBool1));
        // Enemy1's blow of 40 is sent before BlockButton is released in the same Run, so health
        // staying at 100 shows the blow landed during the block.
        Run("send Enemy1 AttackHitEvent 1 40", "up BlockButton");
        Assert.Equal(100, Health("Player(Clone)"));
        Assert.False(anim.GetBool(HashIDs.BlockBool1));

        Run("down DanceButton");
        // Exactly one of the four PlayerDance booleans is set, and the analytics event is
        // recorded. Releasing the button clears all four.
        Assert.Single(Enumerable.Range(1, 4), i => anim.GetBool("PlayerDance" + i));
        Assert.Contains("Design:DanceButtonClicked", GameAnalytics.events);
        Run("up DanceButton");
        Assert.DoesNotContain(Enumerable.Range(1, 4), i => anim.GetBool("PlayerDance" + i));
    }

    [Fact]
    public void AnEnemyInFrontStartsThePunchesUntilItLeavesAndTheComboEnds()
    {
        Level(3);
        Animator anim = Anim("Player(Clone)");
        // Enemy1 entering the PunchRange trigger starts the first attack with no button pressed.
        Run("wait 2", "send PunchRange OnTriggerEnter Enemy1", "wait 0.1");
        Assert.True(anim.GetBool(HashIDs.Attack1Bool));
        // The exit and the combo-end event are sent together. After them the punch flag and
        // Attack1 are both off.
        Run("send PunchRange OnTriggerExit Enemy1", "send Player(Clone) AttackComboEndEvent", "wait 0.1");
        Assert.False(InputManager.IsPunch);
        Assert.False(anim.GetBool(HashIDs.Attack1Bool));
    }

    [Fact]
    public void APunchLandsItsDamageOnlyOnTheEnemyInReach()
    {
        Level(3);
        // The hit event fires while no enemy is in the NormalRange trigger, so Enemy1 stays at
        // 100.
        Run("wait 2", "down PunchButton", "send Player(Clone) AttackHitEvent 1 30");
        Assert.Equal(100, Health("Enemy1"));
        // The trigger is entered by Enemy1's Reach child, not by Enemy1 itself. A hit of 30 leaves
        // 70, so the health bar's scaleX is 70/100 = 0.7.
        Run("send NormalRange OnTriggerEnter Enemy1/Reach", "send Player(Clone) AttackHitEvent 2 30");
        Assert.Equal(70, Health("Enemy1"));
        Assert.Equal("TakeHit2", Anim("Enemy1").lastState);
        Assert.Equal(0.7f, Find("Enemy1").GetComponent<HealthUI>().scaleX, 3);
        // Another enemy passing through the reach leaves the one in it the target.
        Run("send NormalRange OnTriggerEnter Enemy2/Reach", "send NormalRange OnTriggerExit Enemy2/Reach",
            "send Player(Clone) AttackHitEvent 1 30");
        Assert.Equal(40, Health("Enemy1"));
        // Once Enemy1 leaves the reach, the next hit has no target and health stays at 40.
        Run("send NormalRange OnTriggerExit Enemy1/Reach", "send Player(Clone) AttackHitEvent 1 30");
        Assert.Equal(40, Health("Enemy1"));
    }

    [Fact]
    public void AnEnemysBlowHurtsThePlayerAndTheOneToZeroLaysItDownAndFailsTheLevel()
    {
        Level(3);
        // A blow of 40 from 100 leaves 60. Both the PlayerHealth bar's x scale and HealthUI's
        // scaleX show it as 0.6.
        Run("wait 2", "send Enemy1 AttackHitEvent 1 40");
        Assert.Equal(60, Health("Player(Clone)"));
        Assert.Equal("TakeHit1", Anim("Player(Clone)").lastState);
        Assert.Equal(0.6f, Find("PlayerHealth").transform.localScale.x, 3);
        Assert.Equal(0.6f, Player().GetComponent<HealthUI>().scaleX, 3);
        // A further 60 brings health to exactly 0, which ragdolls the player and disables its
        // Animator.
        Run("send Enemy1 AttackHitEvent 0 60");
        Assert.Equal(0, Health("Player(Clone)"));
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, Player().GetComponent<RagdollManager>().state);
        Assert.False(Anim("Player(Clone)").enabled);
        // The level and its enemies go off once the player's health is gone; that blow fails the level.
        Assert.Null(Find("Level3"));
        Assert.Single(Player().GetComponent<PlayerController>().death.played);
        // The failed-level menu is checked only after a 0.1 second wait.
        Run("wait 0.1");
        Assert.Equal(MenuManager.MenuStates.LEVELFAILED, Menu());
    }

    [Fact]
    public void AnEnemyChasesThePlayerInItsRangeAndStrikesAlongWorldForward()
    {
        Level(3);
        // The player entering Enemy1's own trigger starts the chase, with velocity z at 1 and
        // strafing on.
        Run("wait 2", "send Enemy1 OnTriggerEnter Player(Clone)");
        AiController enemy = Find("Enemy1").GetComponent<AiController>();
        Assert.Equal(AiController.BotState.Chase, enemy.botState);
        Assert.Equal(1, enemy.botRigidBody.velocity.z, 3);
        Assert.True(Anim("Enemy1").GetBool(HashIDs.StrafeBool));
        // Once the player is moved to (0, 0, -3), a single 0.1 second step is enough for Enemy1 to
        // start Attack1.
        Player().transform.position = new Vector3(0, 0, -3);
        Run("wait 0.1");
        Assert.True(Anim("Enemy1").GetBool(HashIDs.Attack1Bool));
        // A hit event from Enemy2 leaves the player's health at 100.
        Run("send Enemy2 AttackHitEvent 1 40");
        Assert.Equal(100, Health("Player(Clone)"));

        // Level 4 is built within the same test. There the same trigger leaves Enemy1 still, with
        // zero velocity.
        Level(4);
        Run("wait 2", "send Enemy1 OnTriggerEnter Player(Clone)");
        Assert.Equal(Vector3.zero, Find("Enemy1").GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void AGunnerShootsWhenItsAnimationSaysAndFallsSilentOnceDown()
    {
        Level(7);
        AudioSource gun = Find("Enemy2/Gun").GetComponent<AudioSource>();
        Run("wait 2");
        // From the start of level 7 the gun's sound is playing but muted. StartFiring, sent as the
        // animation would send it, unmutes it and spawns a Bullet carrying Enemy2 as attacker with
        // 30 damage, along with a Shell.
        Assert.True(gun.mute);
        Assert.True(gun.isPlaying);
        Run("send Enemy2 StartFiring");
        Assert.False(gun.mute);
        BulletController bullet = Find("Bullet(Clone)").GetComponent<BulletController>();
        Assert.Same(Find("Enemy2"), bullet.attackerObj);
        Assert.Equal(30, bullet.damage);
        Assert.NotNull(Find("Shell(Clone)"));
        // After the gunner is knocked down, its gun is muted and its AudioSource disabled.
        KnockDown("Enemy2");
        Assert.True(gun.mute);
        Assert.False(gun.enabled);
    }

    [Fact]
    public void AutoAimLocksAnEnemyInRangeAndTurnsThePlayerToItWhileFiring()
    {
        Level(4);
        // The player enters the Gun trigger first. Then Enemy2 and Enemy1 enter AutoAim in that
        // order, and only Enemy2, the first, gets the crosshair.
        Run("wait 2", "send Gun OnTriggerEnter Player(Clone)", "wait 0.1",
            "send AutoAim OnTriggerEnter Enemy2", "send AutoAim OnTriggerEnter Enemy1");
        Assert.NotNull(Find("Enemy2/crosshair"));
        Assert.Null(Find("Enemy1/crosshair"));
        // Holding FireButton turns the player to within 1 degree of the locked enemy.
        Run("down FireButton");
        Vector3 toEnemy = Find("Enemy2").transform.position - Player().transform.position;
        Assert.True(Vector3.Angle(toEnemy, Player().transform.forward) < 1);
        // When the locked enemy leaves, the crosshair moves to Enemy1, which is still in range.
        Run("send AutoAim OnTriggerExit Enemy2");
        Assert.Null(Find("Enemy2/crosshair"));
        Assert.NotNull(Find("Enemy1/crosshair"));
    }

    [Fact]
    public void TheChestAimsAtItsTargetAfterTheAnimation()
    {
        Level(3);
        // After 0.1 seconds of frames, the chest's forward must point within 1 degree of
        // AimTarget.
        Run("wait 0.1");
        Transform chest = Find("Player(Clone)/Chest").transform;
        Vector3 toTarget = Find("Player(Clone)/AimTarget").transform.position - chest.position;
        Assert.True(Vector3.Angle(toTarget, chest.forward) < 1);
    }
}
