// The character kit's own parts, through its example scene as the host drives it: the top-down melee player,
// the test drivers, the jump-over trigger, the equipment pick-up and the take-hit flag.
using System.Globalization;
using System.Linq;
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JalriTecTests : GameTest
{
    /// <summary>
    /// The example scene's top-down player and NPC are looked up by name once for each fact.
    /// </summary>
    readonly GameObject player, npc;
    readonly PlayerControlTopDown control;
    readonly PlayerTopDown topDown;
    readonly Animator animator;

    public JalriTecTests()
    {
        // Every fact starts from a freshly loaded example scene.
        Commands.Run("load " + Scenes.JalriTecExample);
        player = GameObject.Find("TopDownPlayer");
        npc = GameObject.Find("NPC");
        control = player.GetComponent<PlayerControlTopDown>();
        topDown = player.GetComponent<PlayerTopDown>();
        animator = player.GetComponent<Animator>();
    }

    /// <summary>The NPC's blow: its attack animation's hit event with the hit type and extra damage.</summary>
    static void HitByNpc(int hitType, int extraDamage)
    {
        Commands.Run("send NPC AttackHitEvent " + hitType + " " + extraDamage);
    }

    /// <summary>The player jumps at the NPC (Fire1 aimed at it), into its reach.</summary>
    void EngageNpc()
    {
        Commands.Run("mouse " + OnScreen(npc.transform.position));
        Commands.Run("key Fire1");
    }

    /// <summary>A kit player of its own, made as the scene makes its players but without the optional triggers.</summary>
    static T Untriggered<T>(string name) where T : Player
    {
        // The components that the kit players need are added before T, so that T finds them when
        // it is created. No optional trigger objects are made.
        var go = new GameObject(name, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(AudioManagerGAME),
                                typeof(TPCharacter), typeof(RagdollManager), typeof(Stats));
        T kit = go.AddComponent<T>();
        // The bare player gets the scene's follow camera, as the scene's own players have one.
        kit.m_Camera = Object.FindObjectOfType<SmoothFollow2>();
        return kit;
    }

    static string OnScreen(Vector3 point)
    {
        // Invariant culture keeps the decimal point a dot whatever the machine's locale, so the
        // command parser reads the numbers the same way everywhere.
        Vector3 s = Camera.main.WorldToScreenPoint(point);
        return s.x.ToString(CultureInfo.InvariantCulture) + " " + s.y.ToString(CultureInfo.InvariantCulture);
    }

    [Fact]
    public void RightClickSetsTheDestinationBlockStopsAndAHighFallKillsOnLanding()
    {
        // A right click aimed at (-2, 0, -3) sets the destination to within 0.3 units of that
        // point.
        Commands.Run("mouse " + OnScreen(new Vector3(-2, 0, -3)));
        Commands.Run("key Mouse1");
        Assert.InRange(Vector3.Distance(new Vector3(-2, 0, -3), topDown.currentDestination), 0, 0.3f);
        // Block stops the player by setting the destination to where the player stands, and raises
        // the block bool.
        Commands.Run("key Block");
        Assert.Equal(player.transform.position, topDown.currentDestination);
        Assert.True(animator.GetBool(HashIDs.BlockBool1));

        // Falling (the motor's pJump below 0) from 5 lands safely; from 12 the landing kills.
        animator.SetFloat(HashIDs.JumpFloat, -1);
        // From 5 units the landing is safe, so no landing action is queued after a frame.
        topDown.character.distanceFromGround = 5;
        Commands.Wait(0.02f);
        Assert.Null(topDown.character.OnLand);
        // From 12 units a landing action is queued. Calling it drops health to 0 and ragdolls the
        // player.
        topDown.character.distanceFromGround = 12;
        Commands.Wait(0.02f);
        topDown.character.OnLand();
        Assert.Equal(0, control.stats.health);
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, control.ragdoll.state);
    }

    [Fact]
    public void Fire1JumpsToTheNpcInReachAndTheComboHitsIt()
    {
        Stats npcStats = npc.GetComponent<Stats>();
        // The attack start, hit and combo-end events make up one combo. The hit is type 5 with 60
        // extra.
        string[] combo = { "send TopDownPlayer AttackStartEvent 1", "send TopDownPlayer AttackHitEvent 5 60", "send TopDownPlayer AttackComboEndEvent" };
        // Aimed where nobody stands: the combo swings at the air.
        Commands.Run("mouse " + OnScreen(new Vector3(-5, 0, 0)));
        Commands.Run("key Fire1");
        // Swinging at the air leaves the player at the origin and the NPC at full health.
        foreach (string c in combo) Commands.Run(c);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Equal(100, npcStats.health);

        Commands.Run("mouse " + OnScreen(npc.transform.position));
        Commands.Run("key Fire1");
        Assert.True(control.inCombat);
        // Fire1 aimed at the NPC puts the player in combat. It leaves the two at 0.85 of the
        // stored distance to the target, to three decimals.
        Assert.Equal(control.distanceToTarget * 0.85f, Vector3.Distance(player.transform.position, npc.transform.position), 3);
        foreach (string c in combo) Commands.Run(c);
        // The combo's hit takes the NPC from 100 to 85 and puts it in TakeHit1. The player plays
        // swing, hit, swing, and the attack bool is cleared at combo end.
        Assert.Equal(85, npcStats.health);
        Assert.True(npc.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("TakeHit1"));
        Assert.Equal(new[] { "Swing", "Hit", "Swing" }, player.GetComponent<AudioSource>().played.Select(c => c.name));
        Assert.False(animator.GetBool(HashIDs.Attack1Bool));

        // A further click without turning carries the next combo on at the same target, which stays engaged.
        Commands.Run("key Fire1");
        // Two of the combo events, a second click and the next attack start continue the chain.
        // The NPC stays in combat.
        foreach (string c in combo.Take(2)) Commands.Run(c);
        Commands.Run("key Fire1");
        Commands.Run("send TopDownPlayer AttackStartEvent 2");
        Assert.True(npc.GetComponent<NPCScript>().inCombat);
    }

    [Fact]
    public void TheNpcsBlowInReachHurtsABlockedOneDoesNotADiveIsMissedAndAKillingHitRagdolls()
    {
        int deaths = 0;
        control.OnDeath = () => deaths++;
        // Before the player engages, the NPC's blow does not reach: health stays 100.
        HitByNpc(1, 0);
        Assert.Equal(100, control.stats.health);
        EngageNpc();
        // Once engaged, one type 1 blow costs 10, taking health to 90, and plays TakeHit1.
        HitByNpc(1, 0);
        Assert.Equal(90, control.stats.health);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("TakeHit1"));
        Commands.Run("key Block");
        // While blocking, the blow plays BlockHit1 and costs nothing.
        HitByNpc(1, 0);
        Assert.Equal(90, control.stats.health);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("BlockHit1"));
        // During a dive roll a type 2 blow misses outright: health stays 90 and the animator stays
        // in BlockHit1.
        Commands.Run("key DiveRoll");
        HitByNpc(2, 0);
        Assert.Equal(90, control.stats.health);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("BlockHit1"));
        Commands.Run("send TopDownPlayer OnDiveRollEndEvent");
        // After the roll ends, a type 2 blow with 85 extra takes the remaining 90. The player dies
        // once, as a ragdoll.
        HitByNpc(2, 85);
        Assert.Equal(0, control.stats.health);
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, control.ragdoll.state);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void APickUpArmsThePlayerOnceAndDropGivesBackTheDefaultKit()
    {
        // The scene starts over with a player whose own blows do 15, as his stats say before he starts.
        Engine.LoadScene(Scenes.JalriTecExample);
        GameObject player = GameObject.Find("TopDownPlayer");
        // The damage is set before the first Step, so the player starts with 15 as his base
        // damage.
        player.GetComponent<Stats>().damage = 15;
        Engine.Step();
        PlayerControlTopDown control = player.GetComponent<PlayerControlTopDown>();
        Animator animator = player.GetComponent<Animator>();
        Transform sword = GameObject.Find("Sword").transform, pickup = GameObject.Find("Pickup").transform;
        // Picking up the sword parents it to the player's weapon slot, switches to the
        // SwordAndShield controller and raises damage from 15 to 25.
        Commands.Run("send Pickup OnTriggerEnter TopDownPlayer");
        Assert.Same(control.Weapon, sword.parent);
        Assert.Equal("SwordAndShield", animator.runtimeAnimatorController.name);
        Assert.Equal(25, control.stats.damage);
        // Already taken: touching it again changes nothing.
        Commands.Run("send Pickup OnTriggerEnter TopDownPlayer");
        // The second touch leaves the pickup where it stood at (3, 0, 0).
        Assert.Equal(new Vector3(3, 0, 0), pickup.position);
        Commands.Run("key Drop");
        Assert.Same(pickup, sword.parent);
        // Drop puts the sword back under the pickup and places the pickup one unit to the player's
        // right. It restores the Unarmed controller and the damage of 15.
        Assert.Equal(player.transform.position + player.transform.right, pickup.position);
        Assert.Equal("Unarmed", animator.runtimeAnimatorController.name);
        Assert.Equal(15, control.stats.damage);
    }

    [Fact]
    public void TheTestDriversKeysRagdollForThreeSecondsStrafeTurnHeadIKAndMove()
    {
        PlayerThirdPerson tp = GameObject.Find("ThirdPersonPlayer").GetComponent<PlayerThirdPerson>();
        SmoothFollow2 camera = Object.FindObjectOfType<SmoothFollow2>();
        // K ragdolls the third-person driver, and the camera follows the ragdoll's first bone.
        Commands.Run("key K");
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, tp.ragdoll.state);
        Assert.Same(tp.ragdoll.RagdollBones[0], camera.target);
        // After three seconds the driver is animated again, takes input, and the camera is back on
        // the top-down player.
        Commands.Wait(3);
        Assert.Equal(RagdollManager.RagdollState.Animated, tp.ragdoll.state);
        Assert.False(tp.disableInput);
        Assert.Same(player.transform, camera.target);
        // G turns strafing on, F sets the IK mode to ToNone, and H leaves the driver at the
        // origin.
        Commands.Run("key G");
        Assert.True(tp.strafing);
        Commands.Run("key F");
        Assert.Equal(TPCharacter.IKMode.ToNone, tp.character.getIKMode());
        Commands.Run("key H");
        Assert.Equal(Vector3.zero, tp.transform.position);
        // Vertical 1 sets the driver's forward float to 1.
        Commands.Run("axis Vertical 1");
        Assert.Equal(1, tp.animator.GetFloat(HashIDs.ForwardFloat));
    }

    [Fact]
    public void EachDriverMovesAndCrouchesAPlayerWithoutTriggersAndAFallStillRagdolls()
    {
        // Two third-person players and one top-down player are built bare, each with its own
        // driver.
        PlayerThirdPerson tp = Untriggered<PlayerThirdPerson>("BareThirdPerson"), shooter = Untriggered<PlayerThirdPerson>("BareShooter");
        PlayerTopDown bare = Untriggered<PlayerTopDown>("BareTopDown");
        tp.gameObject.AddComponent<PlayerControlTEST>();
        shooter.gameObject.AddComponent<ShooterTEST>().DBGUI = GameObject.Find("IKWeights").GetComponent<Text>();
        bare.gameObject.AddComponent<PlayerControlTopDown>();
        // One Vertical input reaches all three drivers, so each player's forward float is 1.
        Commands.Run("axis Vertical 1");
        foreach (Player p in new Player[] { tp, shooter, bare })
            Assert.Equal(1, p.animator.GetFloat(HashIDs.ForwardFloat));
        // Crouch is checked on the two third-person players only.
        Commands.Run("key Crouch");
        Assert.True(tp.character.isCrouching);
        Assert.True(shooter.character.isCrouching);
        // A fall from 12 still kills the top-down one on landing, as a ragdoll.
        bare.animator.SetFloat(HashIDs.JumpFloat, -1);
        bare.character.distanceFromGround = 12;
        Commands.Wait(0.02f);
        bare.character.OnLand();
        Assert.Equal(RagdollManager.RagdollState.Ragdolled, bare.ragdoll.state);
    }

    [Fact]
    public void TheRightMouseButtonAimsOverHAndTheIKLooksAlongTheCamera()
    {
        PlayerThirdPerson shooter = GameObject.Find("Shooter").GetComponent<PlayerThirdPerson>();
        // H alone does not make the shooter strafe. The right button strafes and sets the AIM
        // bool.
        Commands.Run("key H");
        Assert.False(shooter.strafing);
        Commands.Run("key Mouse1");
        Assert.True(shooter.strafing);
        Assert.True(shooter.animator.GetBool("AIM"));
        Transform camera = Camera.main.transform;
        // The head IK looks at the point 100 units along the camera's forward, to within 0.01.
        Assert.InRange(Vector3.Distance(camera.position + camera.forward * 100, shooter.animator.lookAtPosition), 0, 0.01f);
        // The shooter driver writes its IK weights to the IKWeights text, starting with no mode
        // and a head weight of 0.
        Assert.StartsWith("None\nhead weight: 0", GameObject.Find("IKWeights").GetComponent<Text>().text);
    }

    [Fact]
    public void UseInTheLedgesVolumeVaultsOnlyWhenFacingItAndTheVaultEnds()
    {
        TPCharacter motor = topDown.character;
        // The player is put inside the ledge's volume before Use is pressed.
        Commands.Run("send TopDownPlayer OnTriggerEnter Ledge");
        // Facing away from the ledge: Use does nothing.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Commands.Run("key Use");
        Assert.False(animator.GetBool(HashIDs.JumpOverBool));
        player.transform.rotation = Quaternion.identity;
        // Facing the ledge, Use starts the vault. It raises JumpOver, hands movement to root
        // motion, disables input and turns the player to 20 degrees.
        Commands.Run("key Use");
        Assert.True(animator.GetBool(HashIDs.JumpOverBool));
        Assert.True(motor.triggerRootMotion);
        Assert.True(topDown.disableInput);
        Assert.Equal(20, player.transform.eulerAngles.y, 1);
        // One frame later the vault has ended: the bool is cleared and movement and input are
        // back.
        Commands.Wait(0.02f);
        Assert.False(animator.GetBool(HashIDs.JumpOverBool));
        Assert.False(motor.disableMove);
        Assert.False(topDown.disableInput);

        // Broken (V on the test driver) before it ends: the driver takes input again at once.
        PlayerThirdPerson tp = GameObject.Find("ThirdPersonPlayer").GetComponent<PlayerThirdPerson>();
        Commands.Run("send ThirdPersonPlayer OnTriggerEnter Ledge");
        // The third-person driver also vaults on Use. V breaks the vault and input comes back at
        // once.
        Commands.Run("key Use");
        Assert.True(tp.disableInput);
        Commands.Run("key V");
        Assert.False(tp.disableInput);
    }

    [Fact]
    public void TheTakeHitStateRaisesTakingHitUntilItsClipEnds()
    {
        EngageNpc();
        HitByNpc(1, 0);
        // Half a second after a hit the take-hit flag is still raised. By 1.1 s the clip has ended
        // and the flag is down.
        Commands.Wait(0.5f);
        Assert.True(control.takingHit);
        Commands.Wait(0.6f);
        Assert.False(control.takingHit);
        // A blocked hit plays BlockHit1, which is no take-hit state.
        Commands.Run("key Block");
        HitByNpc(1, 0);
        Assert.False(control.takingHit);
    }
}
