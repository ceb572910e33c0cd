// The HUD, cameras, tweens, effects, sounds and health bars in play, through the
// "TutorialMode" scene as the host builds it, driven as a player would.
using JalriTec;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class HudEffectTests : BattleTest
{
    /// <summary>
    /// The player is found by the name its spawned clone carries in the scene.
    /// </summary>
    static GameObject Player() { return Find("Player(Clone)"); }

    [Fact]
    public void TheHudButtonsHoldTheirActionsAndFireIsRefusedDuringAReload()
    {
        // Six levels played and the shooting tutorial marked done set up level 7 before it loads.
        PreferenceManager.setLevelsPlayed(6);
        PreferenceManager.setShootingTutorial();
        Level(7);
        // Each action button sets its own input flag and clears the one before it: dance, then
        // jump, glide and parachute.
        Run("wait 2", "down DanceButton");
        Assert.True(InputManager.IsDance);
        Run("down JumpButton");
        Assert.False(InputManager.IsDance);
        Assert.True(InputManager.IsJump);
        Run("up JumpButton", "down GlideButton");
        Assert.False(InputManager.IsJump);
        Assert.True(InputManager.IsGlide);
        Run("up GlideButton", "down ParachuteButton");
        Assert.False(InputManager.IsGlide);
        Assert.True(InputManager.IsParachute);

        // With the pistol picked up, one tap of fire keeps IsFiring set 0.4 s later. By 0.6 s it
        // has cleared, so one tap fires for between 0.4 and 0.6 s.
        Run("send Level7/Pistol OnTriggerEnter Player(Clone)", "down FireButton", "up FireButton", "wait 0.4");
        Assert.True(InputManager.IsFiring);
        Run("wait 0.2");
        Assert.False(InputManager.IsFiring);
        // A second press 0.3 s after a tap, then held, keeps firing on past the point where a
        // single tap would stop.
        Run("down FireButton", "up FireButton", "wait 0.3", "down FireButton", "wait 0.3");
        Assert.True(InputManager.IsFiring);
        // The gunTaken message during a long hold, followed by a release, leaves the game
        // reloading. The fire press after that must not set IsFiring.
        Run("up FireButton", "wait 0.6", "down FireButton", "send Player(Clone) gunTaken", "wait 0.7", "up FireButton", "wait 0.6");
        Assert.True(GameConstants.isReload);
        Run("down FireButton");
        Assert.False(InputManager.IsFiring);
    }

    [Fact]
    public void TheCrosshairTurnsRedAboveAnEnemyAheadAndWhiteWithNoneInSight()
    {
        Level(3);
        // The crosshair sprite starts white and sits on its home point when no enemy is in line.
        SpriteRenderer crosshair = Find("Player(Clone)/CrossHair").GetComponent<SpriteRenderer>();
        Run("wait 0.1");
        Assert.Equal(Color.white, crosshair.color);
        Assert.Equal(Find("Player(Clone)/CrossHairHome").transform.position, crosshair.transform.position);
        // Two seconds after spawning, the stick is held back for three seconds. After that the
        // crosshair turns red and sits 1.5 units above Enemy1's origin.
        Run("wait 2", "stick 0 -1", "wait 3");
        Assert.Equal(Color.red, crosshair.color);
        Assert.True(Vector3.Distance(Find("Enemy1").transform.position + new Vector3(0, 1.5f, 0), crosshair.transform.position) < 0.01f);
    }

    [Fact]
    public void ASidewaysSwipePastItsThresholdTurnsTheCamera()
    {
        Level(3);
        SmoothFollow2 camera = Object.FindObjectOfType<SmoothFollow2>();
        float start = camera.RotationY;
        // A 100 px sideways move does not turn the camera. At 200 px from the touch start it
        // turns.
        Run("touch Began 500 500", "touch Moved 600 510");
        Assert.Equal(start, camera.RotationY);
        Run("touch Moved 700 510");
        float turned = camera.RotationY;
        Assert.True(turned > start);
        // With no new touch move, the rotation still grows over the next 0.1 s.
        Run("wait 0.1");
        Assert.True(camera.RotationY > turned);
        turned = camera.RotationY;
        // A move from (700, 510) to (500, 800) is more vertical than sideways. The rotation then
        // stays where it was.
        Run("touch Moved 500 800", "wait 0.1");
        Assert.Equal(turned, camera.RotationY);
    }

    [Fact]
    public void TheMouseTurnsTheOrbitCameraTheMinimapFollowsAndTheNameFacesTheCamera()
    {
        Level(3);
        // Mouse Y 10 tilts the orbit to 300, which is -60 reported in localEulerAngles' 0–360
        // range.
        Run("wait 2", "axis Mouse Y 10");
        Transform orbit = Find("Player(Clone)/OrbitCamera").transform;
        Assert.Equal(300, orbit.localEulerAngles.x, 1);
        // Mouse Y is reset first so that the yaw check sees only Mouse X, which turns the orbit to
        // 15.
        Run("axis Mouse Y 0", "axis Mouse X 1");
        Assert.Equal(15, orbit.localEulerAngles.y, 1);

        Transform minimap = Find("MiniMapCamera").transform, camera = Camera.main.transform;
        // The minimap camera follows the main camera to within 0.1 units, and the name tag faces
        // the camera to within one degree.
        Assert.True(Vector3.Distance(minimap.position, camera.position) < 0.1f);
        Transform name = Find("Player(Clone)/Name").transform;
        Assert.True(Vector3.Angle(camera.position - name.position, name.forward) < 1);
    }

    [Fact]
    public void AnEnemyIsAnimatedOnlyWhileSeenOrWithSomeoneNear()
    {
        Level(3);
        Run("wait 0.1");
        // The enemy's Animator starts disabled while nothing is near it and it is not on screen.
        Animator anim = Find("Enemy1").GetComponent<Animator>();
        Assert.False(anim.enabled);
        // The player entering and leaving the RenderInCam trigger switches the Animator on and
        // off.
        Run("send Enemy1/RenderInCam OnTriggerEnter Player(Clone)");
        Assert.True(anim.enabled);
        Run("send Enemy1/RenderInCam OnTriggerExit Player(Clone)");
        Assert.False(anim.enabled);
        // Marking the body visible turns the Animator on again within a frame or so, with no one
        // near.
        Find("Enemy1/Body").GetComponent<Renderer>().isVisible = true;
        Run("wait 0.02");
        Assert.True(anim.enabled);
    }

    [Fact]
    public void TheGuidingArrowPointsToTheEscapeAndColoursByTheDistanceLeft()
    {
        Level(1);
        Run("wait 0.1");
        Transform arrow = Find("GuidingArrow").transform;
        // The arrow's forward must point to within one degree of the victory trigger.
        Vector3 toEscape = Find("VictoryTrigger").transform.position - arrow.position;
        Assert.True(Vector3.Angle(toEscape, arrow.forward) < 1);
        // Green is (2 - distance / 20) * 2.55. At 20 units this gives (2 - 1) * 2.55 = 2.55, and
        // the value falls as the distance grows.
        Assert.Equal((2 - toEscape.magnitude / 20) * 2.55f, Find("ArrowSprite").GetComponent<MeshRenderer>().material.color.g, 3);
    }

    [Fact]
    public void ThePromptFadesInTheNewButtonsPulseRateUsSlidesOutAndTheRewardShinesAndPulses()
    {
        Level(1);
        Image panel = Find("TutorialPanel").GetComponent<Image>();
        Run("wait 0.5");
        // Half a second in, the tutorial panel is part way through fading in. By 1.1 s it is fully
        // opaque and its TransitionAlpha component has removed itself.
        Assert.InRange(panel.color.a, 0.3f, 0.7f);
        Run("wait 0.6");
        Assert.Equal(1, panel.color.a);
        Assert.Null(panel.GetComponent<TransitionAlpha>());

        Level(3);
        Transform jump = Find("JumpButton").transform;
        Run("wait 1");
        // The new jump button pulses up to 1.2 by one second and back to 1 by two.
        Assert.Equal(1.2f, jump.localScale.x, 2);
        Run("wait 1");
        Assert.Equal(1, jump.localScale.x, 2);

        Engine.LoadScene("Menu");
        // After Maybe, the rate-us panel is sliding down: 0.25 s in it sits between -1000 and
        // -200. About 0.3 s later its clone is gone.
        Run("wait 0.1", "tap RateUsBtn", "wait 0.1", "tap MayBeBtn", "wait 0.25");
        Assert.InRange(Find("RateUsPanel").transform.localPosition.y, -1000, -200);
        Run("wait 0.3");
        Assert.Null(Find("RateUs(Clone)"));
        MenuManager.Instance.LoadRewardScreen();
        Run("wait 0.5");
        // Half a second after the reward screen opens, the shine has turned to about 270 degrees
        // and the gems text is yellow. Half a second later the text is white again.
        Assert.InRange(Find("Shine").transform.eulerAngles.z, 265, 275);
        Assert.Equal(Color.yellow, Find("RewardGems").GetComponent<Text>().color);
        Run("wait 0.5");
        Assert.Equal(Color.white, Find("RewardGems").GetComponent<Text>().color);
    }

    [Fact]
    public void TheHandFlipsItsFramesThePickupFlashGoesAndTheHealGlowGoesOut()
    {
        Level(1);
        // The swipe hand appears once the player walks into MoveTrigger. Its sprite then
        // alternates Hand0 and Hand1 every 0.1 s.
        Run("stick 0 1", "wait 2", "send MoveTrigger OnTriggerEnter Player(Clone)", "wait 0.15");
        Image hand = Find("SwipeHand").GetComponent<Image>();
        Assert.Equal("Hand0", hand.sprite.name);
        Run("wait 0.1");
        Assert.Equal("Hand1", hand.sprite.name);
        Run("wait 0.1");
        Assert.Equal("Hand0", hand.sprite.name);

        Level(7);
        Run("wait 2.8");
        // At 2.8 s into level 7 the heal glow is still on the player. Picking up the pistol spawns
        // the pickup flash.
        Assert.NotNull(Find("Player(Clone)/HealParticle"));
        Run("send Level7/Pistol OnTriggerEnter Player(Clone)");
        Assert.NotNull(Find("pickUp(Clone)"));
        Run("wait 0.3");
        // The glow is gone 0.3 s after the pickup, and the flash is gone within a further 1.3 s.
        Assert.Null(Find("Player(Clone)/HealParticle"));
        Run("wait 1.3");
        Assert.Null(Find("pickUp(Clone)"));
    }

    [Fact]
    public void PickupsSpinTheHealthKitPulsesAndTheHandSlidesToAndFro()
    {
        Level(6);
        Transform kit = Find("Level6/HealthKit").transform;
        Run("wait 0.5");
        // Half a second in, the health kit has pulsed to 1.3 and spun to between 45 and 55
        // degrees. At one second it is back to scale 1.
        Assert.Equal(1.3f, kit.localScale.x, 1);
        Assert.InRange(kit.localEulerAngles.y, 45, 55);
        Run("wait 0.5");
        Assert.Equal(1, kit.localScale.x, 1);

        Level(1);
        Transform hand = Find("MoveForwardHand").transform;
        Run("wait 1");
        // The move-forward hand slides up to between 90 and 100 by one second and back to between
        // 0 and 10 by two.
        Assert.InRange(hand.localPosition.y, 90, 100);
        Run("wait 1");
        Assert.InRange(hand.localPosition.y, 0, 10);
    }

    [Fact]
    public void FootstepsSoundAndTheDistanceWalkedIsReportedWhenTheLevelIsLeft()
    {
        PreferenceManager.setLevelsPlayed(5);
        Level(6);
        // The left and right foot events each play their own clip, in that order.
        Run("wait 2", "send Player(Clone) LeftFootDownEvent", "send Player(Clone) RightFootDownEvent");
        AudioSource steps = Player().GetComponent<FootStepSound>().Footstep;
        Assert.Equal(new[] { "Footstep0", "Footstep1" }, steps.played.ConvertAll(c => c.name));
        // Two distance steps, then quitting and continuing, report 2 to the DISTANCE achievement
        // and reset the stored distance to 0.
        Run("send Player(Clone) IncrementDistance", "send Player(Clone) IncrementDistance", "tap QuitButton", "wait 1", "tap ContinueButton");
        Assert.Equal(2, Achieved(AchievementInfo.AchievementType.DISTANCE));
        Assert.Equal(0, GameConstants.Distance);
    }

    [Fact]
    public void EndlessEnemiesShoutTheClickSoundsTheMusicStaysAndTheFrameRateShows()
    {
        // The menu's background music object is taken before level 11 loads. It must be the same
        // single object after the load, not a second copy.
        Engine.LoadScene("Menu");
        Engine.Step();
        BackgroundSound music = Object.FindObjectOfType<BackgroundSound>();
        PreferenceManager.setLevelsPlayed(5);
        Level(11);
        Assert.Same(music, Object.FindObjectOfType<BackgroundSound>());
        Assert.Single(Object.FindObjectsOfType<BackgroundSound>());
        Run("wait 0.5");
        Assert.Equal("FPS = 50.00", Text("FPS"));
        Run("wait 2.6");
        // About three seconds into the endless level, the melee enemy has played exactly one
        // shout.
        Assert.Single(Find("MeleeEnemy(Clone)").GetComponent<PlayVocalSounds>().playerBlastSource.played);
        AudioScript click = Find("HUD").GetComponent<AudioScript>();
        Run("tap QuitButton");
        // Tapping Quit plays the HUD's click once.
        Assert.Single(click.click.played);
    }

    [Fact]
    public void AHealthBarFillsAndReddensWithTheHealthLeft()
    {
        Level(3);
        Run("wait 2");
        // Enemy2 is knocked down to compare its empty bar with Enemy1's half bar.
        KnockDown("Enemy2");
        // Enemy1 is put in punch range, and a hit event of type 1 with 50 extra damage leaves it
        // at half health.
        Run("send NormalRange OnTriggerEnter Enemy1/Reach", "down PunchButton", "send Player(Clone) AttackHitEvent 1 50");
        Image fill = Find("Enemy1/HealthCanvas/HealthBar/Fill").GetComponent<Image>();
        Assert.Equal(0.5f, fill.transform.localScale.x, 3);
        // At half health the fill is scaled to 0.5 and coloured midway between red and yellow.
        Assert.Equal(Color.Lerp(Color.red, Color.yellow, 0.5f), fill.color);
        Assert.Equal(0, Find("Enemy2/HealthCanvas/HealthBar/Fill").transform.localScale.x);
    }
}
