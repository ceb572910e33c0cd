// The player character's prefab and what it spawns (projectiles, shells, effects), as the project's
// prefabs would hold them (the prefabs are not here): the components the player's scripts look up on it,
// wired as the inspector would, with blank placeholders for art and sound.
using JalriTec;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A new object under a parent (a prefab's part, or a scene object's).</summary>
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        // The object starts at the scene root and is then moved under the parent. Passing false to
        // SetParent keeps its local position, rotation and scale at their defaults rather than
        // holding a world pose, so builders set localPosition afterwards.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // A child made with active false stays hidden until a script turns it on. Child<T> below
        // never passes false, so the objects it makes are always active.
        go.SetActive(active);
        return go;
    }

    public static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static AudioSource Sound(GameObject on, string clip)
    {
        // Each call adds another AudioSource, so one object can carry several sources, each with
        // its own named clip. The player's Sounds child ends up with thirteen of them.
        AudioSource source = on.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static AudioClip[] Clips(string name, int count)
    {
        var clips = new AudioClip[count];
        // Names are the base plus a zero-based index, so Clips("Blast", 5) yields Blast0 to
        // Blast4. A count of zero gives an empty array.
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
        return clips;
    }

    static T Trigger<T>(GameObject go, float radius) where T : Collider
    {
        // The one size argument is a sphere's radius or every edge of a box, so 3 gives a 3 by 3
        // by 3 box. Any other collider type is only marked as a trigger and keeps its default
        // size.
        T collider = go.AddComponent<T>();
        collider.isTrigger = true;
        if (collider is SphereCollider sphere) sphere.radius = radius;
        if (collider is BoxCollider box) box.size = Vector3.one * radius;
        return collider;
    }

    /// <summary>An effect that plays once and goes, registered for Resources.Load under its path.</summary>
    static GameObject Effect(string path)
    {
        // The early return means the steps below run only while the path is not yet loadable. Once
        // Register has made it loadable, later calls return that prefab instead of building a
        // second one.
        var prefab = Resources.Load(path) as GameObject;
        if (prefab != null) return prefab;
        // The prefab is named after the part following the last slash, so
        // particleEffects/RocketExplosion gives RocketExplosion. For pickUp, which has no slash,
        // LastIndexOf returns -1, the substring starts at 0, and the whole path is kept.
        prefab = Engine.Prefab(path.Substring(path.LastIndexOf('/') + 1));
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<CFX_AutoDestructShuriken>();
        Resources.Register(path, prefab);
        return prefab;
    }

    /// <summary>The world-space health bar that HealthUI fills: a frame image with its fill image.</summary>
    static void HealthBar(HealthUI ui, Transform parent)
    {
        // The fill image is parented to the frame image rather than to the canvas, so the two move
        // and hide together.
        ui.m_Image = Child<Image>(parent, "HealthBar");
        ui.childImage = Child<Image>(ui.m_Image.transform, "Fill");
    }

    /// <summary>A projectile: pushed by its ConstantForce, hurting what it hits (BulletController), or
    /// bursting after a delay (GernadeController, RpgController).</summary>
    static GameObject Projectile(string name, bool rpg, bool grenade)
    {
        GameObject prefab = Engine.Prefab(name);
        // Only grenades fall under gravity; bullets and rockets keep their height.
        prefab.AddComponent<Rigidbody>().useGravity = grenade;
        prefab.AddComponent<ConstantForce>();
        GameObject body = Child(prefab.transform, "Body");
        // Grenades and rockets both get a hidden Explosion child with a ParticleSystem and a 1 by
        // 1 by 1 blast trigger that starts disabled.
        if (grenade || rpg)
        {
            GameObject blast = Child(prefab.transform, "Explosion", false);
            blast.AddComponent<ParticleSystem>();
            BoxCollider area = Trigger<BoxCollider>(prefab, 1);
            area.enabled = false;
            if (grenade)
            {
                GernadeController g = prefab.AddComponent<GernadeController>();
                g.body = body; g.explosionParticle = blast; g.collider = area; g.explosionSound = Sound(prefab, "Blast");
                // A grenade returns here, so it gets no SphereCollider and no BulletController. A
                // rocket falls through and carries both RpgController and BulletController.
                return prefab;
            }
            RpgController r = prefab.AddComponent<RpgController>();
            r.body = body; r.explosionParticle = blast; r.collider = area; r.explosionSound = Sound(prefab, "Blast");
        }
        // A bullet gets only this 0.1 radius collider and a BulletController with isRpg false and
        // IsBullet true. A rocket gets the same with isRpg true, IsBullet false and the registered
        // RocketExplosion effect.
        prefab.AddComponent<SphereCollider>().radius = 0.1f;
        BulletController b = prefab.AddComponent<BulletController>();
        b.body = body;
        b.isRpg = rpg;
        b.IsBullet = !rpg;
        if (rpg) b.explosionParticle = Effect("particleEffects/RocketExplosion");
        return prefab;
    }

    /// <summary>One gun in the hand: its pickup data (WeaponInfo) and its FireController (Temp: the empty hand).</summary>
    static WeaponInfo Gun(Transform hand, GameObject player, WeaponInfo.weaponName name, AmmoController ammo, Animator anim, GameObject bullet, GameObject shell)
    {
        // The gun's object is named by its enum value, for example AK47, and starts hidden under
        // the hand.
        GameObject go = Child(hand, name.ToString(), false);
        WeaponInfo info = go.AddComponent<WeaponInfo>();
        info.name = name;
        info.category = WeaponInfo.weaponCategory.Gun;
        // Temp, the empty hand, is the one gun left without a sprite.
        if (name != WeaponInfo.weaponName.Temp) info.weaponSprite = new Sprite { name = name.ToString() };
        FireController fire = go.AddComponent<FireController>();
        info.fireController = fire;
        fire.player = player;
        fire.ammoController = ammo;
        fire.playerAnim = anim;
        // Each flag is true only for its matching name, so at most one is set, and Temp gets none
        // of them.
        fire.isAssult = name == WeaponInfo.weaponName.AK47;
        fire.isPistle = name == WeaponInfo.weaponName.Pistol;
        fire.isFire = name == WeaponInfo.weaponName.FireExtinguisher;
        fire.isCrossBow = name == WeaponInfo.weaponName.CrossBow;
        fire.isGernade = name == WeaponInfo.weaponName.Gernade;
        fire.isRocket = name == WeaponInfo.weaponName.RocketLauncher;
        fire.AssultReloadCount = 10;
        fire.PistleReloadCount = 6;
        fire.FireReloadCount = 5;
        fire.bulletSpeed = 40;
        fire.damage = 30;
        // The ConstantForce comes from the projectile passed in: the grenade prefab for Gernade,
        // the rocket for RocketLauncher, and the bullet for every other gun, Temp included.
        fire.rocketConstant = bullet.GetComponent<ConstantForce>();
        fire.shell = shell;
        fire.shellPos = Child(go.transform, "ShellPos");
        fire.cylinder = Child(go.transform, "Cylinder", false);
        fire.gunParticle = Child(go.transform, "Muzzle");
        fire.smoke = Child(go.transform, "Smoke", false);
        // Sound names join the enum name and a suffix, so AK47 gives AK47Shot and AK47Reload.
        fire.firingSound = Sound(go, name + "Shot");
        // Both reload fields point to the same AudioSource, so either one plays the same clip.
        fire.relaodSound = fire.gunReloadSound = Sound(go, name + "Reload");
        if (fire.isFire)
        {
            // Only the fire extinguisher gets a flame: a hidden Flame child with FlameEffect, the
            // player as its attacker, and a 3 by 3 by 3 trigger box.
            fire.fireParticle = Child(go.transform, "Flame", false);
            FlameEffect flame = fire.fireParticle.AddComponent<FlameEffect>();
            flame.attackerObj = player;
            Trigger<BoxCollider>(fire.fireParticle, 3);
        }
        return info;
    }

    /// <summary>The player character's prefab, shared by every character (each has its own material),
    /// registered for Resources.Load and PhotonNetwork.Instantiate under its name.</summary>
    public static GameObject PlayerPrefab()
    {
        // When Player is already loadable, it is returned untouched, so everything below runs only
        // on the first call.
        var prefab = Resources.Load("Player") as GameObject;
        if (prefab != null) return prefab;
        prefab = Engine.Prefab("Player");
        Resources.Register("Player", prefab);
        prefab.tag = "Player";
        // The layer name is set by Scenes.RegisterAll, which Program.Main calls before any scene
        // loads, so this line depends on RegisterAll having run first.
        prefab.layer = LayerMask.NameToLayer("PlayerLayer");
        Transform t = prefab.transform;
        // These two effects are built only so that their paths are registered for loading; their
        // return values are not used.
        Effect("pickUp");
        Effect("particleEffects/CFX2_BloodHeavy");

        Animator anim = prefab.AddComponent<Animator>();
        // Each weapon's reload trigger starts its reload state, which goes back to firing when its clip ends.
        foreach (string weapon in new[] { "a", "p", "c", "r", "g", "f" })
        {
            // For the prefix a, this sends aReload to aReloadState, and aReloadState to Firing,
            // with a ReloadBehaviour on aReloadState. The same three entries are made for each of
            // the six prefixes.
            anim.transitions[weapon + "Reload"] = weapon + "ReloadState";
            anim.transitions[weapon + "ReloadState"] = "Firing";
            anim.behaviours[weapon + "ReloadState"] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<ReloadBehaviour>() };
        }
        // Firing, the state that every reload state leads back to, gets FiringStart as its
        // behaviour.
        anim.behaviours["Firing"] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<FiringStart>() };
        Rigidbody body = prefab.AddComponent<Rigidbody>();
        // Freezing rotation keeps collisions from tipping the character over.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        CapsuleCollider capsule = prefab.AddComponent<CapsuleCollider>();
        // Centring the capsule one unit up puts it above the object's pivot instead of around it.
        capsule.center = new Vector3(0, 1, 0);
        PhotonView view = prefab.AddComponent<PhotonView>();
        Stats stats = prefab.AddComponent<Stats>();
        HealthUI health = prefab.AddComponent<HealthUI>();
        AudioManagerGAME audio = prefab.AddComponent<AudioManagerGAME>();
        audio.attackHitSounds = Clips("Hit", 2);
        audio.jumpSounds = Clips("Jump", 1);
        RagdollManager ragdoll = prefab.AddComponent<RagdollManager>();
        prefab.AddComponent<TPCharacter>();
        prefab.AddComponent<PlayerControl>();
        bl_MiniMapItem mapItem = prefab.AddComponent<bl_MiniMapItem>();
        PlayerInputController input = prefab.AddComponent<PlayerInputController>();
        AmmoController ammo = prefab.AddComponent<AmmoController>();
        InventoryGunController guns = prefab.AddComponent<InventoryGunController>();
        PlayerMovementController move = prefab.AddComponent<PlayerMovementController>();
        PlayerController player = prefab.AddComponent<PlayerController>();
        PlayerAnimatorController pac = prefab.AddComponent<PlayerAnimatorController>();
        PlayerBehaviorController behaviour = prefab.AddComponent<PlayerBehaviorController>();
        PlayerNetworkController network = prefab.AddComponent<PlayerNetworkController>();
        AiController npc = prefab.AddComponent<AiController>();
        // The AI component starts disabled; PlayerBehaviorController is handed a reference to it
        // further down.
        npc.enabled = false;
        network.npc = prefab.AddComponent<NPCScript>();
        network.npc.isEnemy = false;
        // A PhotonView serializes the components it observes, so this adds PlayerNetworkController
        // to what the view syncs.
        view.ObservedComponents.Add(network);

        // Looks and name
        SkinnedMeshRenderer skin = Child<SkinnedMeshRenderer>(t, "Body");
        skin.isVisible = true; // in the follow camera's view
        // mainMeshRederer holds the Body renderer made above together with a new Head renderer.
        player.mainMeshRederer = new[] { skin, Child<SkinnedMeshRenderer>(t, "Head") };
        player.p_materials = new Material[15];
        // Names run from Stickman 1 to Stickman 15, one-based while the index is zero-based; index
        // 0 becomes the default material on the next line.
        for (int i = 0; i < player.p_materials.Length; i++) player.p_materials[i] = new Material { name = "Stickman " + (i + 1) };
        player.MainPlayerMaterial = player.p_materials[0];
        TextMesh nameText = Child<TextMesh>(t, "Name");
        // The label is the TextMesh that PlayerController.infoUI and PlayerBehaviorController.name
        // also hold.
        nameText.gameObject.AddComponent<LookAtCam>();
        Child(t, "HealParticle").AddComponent<ParticleSystem>().gameObject.AddComponent<DisableHealParticle>();
        Child(t, "Chest");
        // The canvas starts hidden. HealthBar then places the frame and fill under it, and both
        // PlayerAnimatorController and PlayerBehaviorController hold the canvas.
        GameObject healthCanvas = Child(t, "HealthCanvas", false);
        healthCanvas.tag = "HealthBars";
        HealthBar(health, healthCanvas.transform);
        GameObject crosshairMark = Child(t, "crosshair", false);
        crosshairMark.AddComponent<SpriteRenderer>();

        // Sounds
        GameObject sounds = Child(t, "Sounds");
        // Every pickup and death sound is a separate AudioSource on the one Sounds object, so they
        // play independently of one another.
        player.gunPickUp = Sound(sounds, "GunPickUp");
        player.healthAndFireExtinguisherPickUp = Sound(sounds, "HealthPickUp");
        player.flamePickUp = Sound(sounds, "FlamePickUp");
        player.crossPickUp = Sound(sounds, "CrossBowPickUp");
        player.rocketPickUp = Sound(sounds, "RocketPickUp");
        player.gernadePickUp = Sound(sounds, "GrenadePickUp");
        player.pistolPickUp = Sound(sounds, "PistolPickUp");
        player.death = Sound(sounds, "Death");

        // Weapons: the guns in the hand (guns[0] is the empty hand) and their models on the back
        GameObject bullet = Projectile("Bullet", false, false), rocket = Projectile("Rocket", true, false);
        GameObject grenade = Projectile("Grenade", false, true);
        GameObject shell = Engine.Prefab("Shell");
        shell.AddComponent<Rigidbody>();
        Transform hand = Child(t, "Hand").transform;
        guns.guns = new[]
        {
            Gun(hand, prefab, WeaponInfo.weaponName.Temp, ammo, anim, bullet, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.AK47, ammo, anim, bullet, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.Pistol, ammo, anim, bullet, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.FireExtinguisher, ammo, anim, bullet, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.CrossBow, ammo, anim, bullet, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.Gernade, ammo, anim, grenade, shell),
            Gun(hand, prefab, WeaponInfo.weaponName.RocketLauncher, ammo, anim, rocket, shell),
        };
        // These indices follow the array above: 4 is CrossBow, 5 Gernade, 6 RocketLauncher.
        // Reordering the array without changing them would give PlayerController the wrong
        // FireControllers.
        player.CrossBowFireController = guns.guns[4].fireController;
        player.GernadeFireController = guns.guns[5].fireController;
        player.RocketFireController = guns.guns[6].fireController;
        Transform back = Child(t, "Back").transform;
        // The back models cover the six real guns and all start hidden.
        guns.akModel = Child(back, "AK47", false);
        guns.PistolModel = Child(back, "Pistol", false);
        guns.FlameModel = Child(back, "FireExtinguisher", false);
        guns.CrossBowModel = Child(back, "CrossBow", false);
        guns.GernadeModel = Child(back, "Gernade", false);
        guns.RocketModel = Child(back, "RocketLauncher", false);
        guns.healthUI = health;
        player.spawnList = new[] { Child(t, "Drop0").transform, Child(t, "Drop1").transform, Child(t, "Drop2").transform };
        // The three drop points lie 1.5 units to the right of, to the left of, and behind the
        // player.
        player.spawnList[0].localPosition = new Vector3(1.5f, 0, 0);
        player.spawnList[1].localPosition = new Vector3(-1.5f, 0, 0);
        player.spawnList[2].localPosition = new Vector3(0, 0, -1.5f);

        // Ranges: melee target, punch and crosshair ray, auto-aim, animator culling
        CheckEnemyInRange near = Child<CheckEnemyInRange>(t, "NormalRange");
        near.playerAnimatorController = pac;
        Trigger<SphereCollider>(near.gameObject, 1.5f);
        CheckEnemyInRange far = Child<CheckEnemyInRange>(t, "JumpToTargetRange");
        far.playerAnimatorController = pac;
        Trigger<SphereCollider>(far.gameObject, 6);
        far.gameObject.SetActive(false);
        RaycasrController ray = Child<RaycasrController>(t, "PunchRange");
        // PunchRange sits one unit up, at the capsule's centre, with a 1.5 radius trigger.
        ray.transform.localPosition = new Vector3(0, 1, 0);
        Trigger<SphereCollider>(ray.gameObject, 1.5f);
        ray.crossHair = Child(t, "CrossHair");
        ray.crosshair = ray.crossHair.AddComponent<SpriteRenderer>();
        ray.defaultPos = Child(t, "CrossHairHome");
        // The chained assignment puts the crosshair and its home at the same spot, 1.5 up and 3
        // ahead. PlayerAnimatorController's RayCastDirection later points at the home object.
        ray.defaultPos.transform.localPosition = ray.crossHair.transform.localPosition = new Vector3(0, 1.5f, 3);
        ray.enemyComingInRange = Color.yellow;
        PlayerAutoAimController aim = Child<PlayerAutoAimController>(t, "AutoAim");
        aim.player = prefab;
        // AutoAim has a 10 radius trigger and starts inactive. CheckPlayerOnGround and
        // PlayerMovementController both hold this same object.
        Trigger<SphereCollider>(aim.gameObject, 10);
        aim.gameObject.SetActive(false);
        CharacterRenderInCamera culling = Child<CharacterRenderInCamera>(t, "RenderInCam");
        culling.meshRender = skin;
        culling.animator = anim;
        // The list starts empty rather than null. At radius 20, this is the largest of the
        // player's trigger ranges.
        culling.enemiesInRange = new System.Collections.Generic.List<GameObject>();
        Trigger<SphereCollider>(culling.gameObject, 20);
        GameObject enemyCollider = Child(t, "EnemyCollider");
        enemyCollider.tag = "Enemy";
        // This is the only collider on its object, so the GetComponent<Collider> for
        // PlayerBehaviorController below returns this disabled 1.5 box.
        Trigger<BoxCollider>(enemyCollider, 1.5f).enabled = false;

        // Fall from the plane and landing
        PlayerFallAnimationControl fall = prefab.AddComponent<PlayerFallAnimationControl>();
        fall.playerInputController = input;
        fall.playerAnim = anim;
        // The parachute and arrow objects are shared: CheckPlayerOnGround receives the same ones
        // as PlayerFallAnimationControl.
        fall.parachute = Child(t, "Parachute", false);
        fall.clouds = Child(t, "Clouds", false);
        fall.arrow = Child(t, "Arrow");
        fall.jumpSound = Sound(sounds, "JumpOut");
        MovePlayerInAir air = prefab.AddComponent<MovePlayerInAir>();
        air.playerRigidBody = body;
        air.inputController = input;
        // MovePlayerInAir and CheckPlayerOnGround are both added disabled.
        air.enabled = false;
        CheckPlayerOnGround ground = prefab.AddComponent<CheckPlayerOnGround>();
        ground.playerControl = move;
        ground.parachute = fall.parachute;
        // playeronGround points back at the component itself.
        ground.playeronGround = ground;
        ground.guidingArrow = fall.arrow;
        ground.playerBlastSource = Sound(sounds, "Blast");
        // There are five blast clips, Blast0 to Blast4, beside a source whose own clip is named
        // Blast.
        ground.PlayerBlastClips = Clips("Blast", 5);
        ground.playerFallSource = Sound(sounds, "Fall");
        ground.autoAim = aim.gameObject;
        ground.enabled = false;
        PlayerLiftController lift = prefab.AddComponent<PlayerLiftController>();
        lift.doorSound = Sound(sounds, "Door");
        FootStepSound steps = prefab.AddComponent<FootStepSound>();
        steps.Footstep = Sound(sounds, "Footstep");
        steps.FootstepSound = Clips("Footstep", 2);
        PlayerIKRotate chestAim = prefab.AddComponent<PlayerIKRotate>();
        chestAim.playerAnimator = anim;
        chestAim.target = Child(t, "AimTarget");
        // The target sits 1.5 up, level with the crosshair, and 10 ahead.
        chestAim.target.transform.localPosition = new Vector3(0, 1.5f, 10);
        RemoteFiringController remote = prefab.AddComponent<RemoteFiringController>();
        remote.gunController = guns;
        remote.p_view = view;

        // The scripts' own references
        player.p_view = view;
        player.pl_behav = behaviour;
        player.infoUI = nameText;
        player.miniMapItem = mapItem;
        player.playerData = new PlayerInfo("", 0, 0, 0, 0, 0, CharacterInfo.SpecialAbility.NONE);
        // PlayerAnimatorController is wired to most of the parts built above. For the ranges and
        // the raycast it gets the triggers' GameObjects, not their components.
        pac.playerAnim = anim;
        pac.inputController = input;
        pac.gunController = guns;
        pac.ammoController = ammo;
        pac.m_Rigidbody = body;
        pac.healthUI = health;
        pac.PlayerStats = stats;
        pac.ragDoll = ragdoll;
        pac.RayCastOrigin = ray.gameObject;
        pac.RayCastDirection = ray.defaultPos;
        pac.pl_Controller = player;
        pac.m_AudioMan = audio;
        pac.normalRangeCollider = near.gameObject;
        pac.jumpToTargetCollider = far.gameObject;
        pac.healthCanvas = healthCanvas;
        pac.playerMovementController = move;
        pac.characterRenderInCam = culling.gameObject;
        behaviour.name = nameText;
        behaviour.orbitCamera = Child<Camera>(t, "OrbitCamera");
        // The orbit camera is made disabled, with MouseLook on its object.
        behaviour.orbitCamera.enabled = false;
        behaviour.orbitCamera.gameObject.AddComponent<MouseLook>();
        behaviour.playerMovementController = move;
        behaviour.npc = npc;
        behaviour.miniMapItem = mapItem;
        behaviour.npcAnimator = new RuntimeAnimatorController { name = "NPCAnimator" };
        behaviour.aimCrossHair = ray.crossHair;
        behaviour.healthCanvas = healthCanvas;
        behaviour.enemyCollider = enemyCollider.GetComponent<Collider>();
        move.autoAim = aim.gameObject;
        move.playerAnim = anim;
        move.inputController = input;
        network.stat = stats;
        network.health = health;
        network.gunController = guns;
        network.inputController = input;
        WireAi(npc, culling);
        npc.pl_Controller = player;
        return prefab;
    }
}
