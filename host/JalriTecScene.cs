// The character kit's example scene: the kit's own scripts are not in the game's scenes, so this one, which
// the game never loads (the host's `load JalriTecExample` does), builds a top-down melee player, a third-person
// player on the test driver, one on the aiming driver, an NPC, an equipment pick-up and a jump-over ledge as
// the kit's prefabs would, under a camera looking down on the top-down player. Keys and buttons come through
// the engine's Input.
using JalriTec;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string JalriTecExample = "JalriTecExample";
    /// <summary>The layer of the attack sweep body: it passes through NPCs, looking for walls before them.</summary>
    const int AttackSweepLayer = 9;

    static void BuildJalriTecExample()
    {
        Physics.IgnoreLayerCollision(AttackSweepLayer, LayerMask.NameToLayer("NPCLayer"));
        var ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(60, 1, 60);

        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        SmoothFollow2 follow = camera.AddComponent<SmoothFollow2>();
        follow.RotationX = 90;
        follow.distance = 10;

        PlayerTopDown topDown = KitPlayer<PlayerTopDown>("TopDownPlayer", Vector3.zero, follow);
        topDown.walkableTarrainMask = 1 << ground.layer;
        follow.Target = follow.target = topDown.transform;
        PlayerControlTopDown control = topDown.gameObject.AddComponent<PlayerControlTopDown>();
        control.attackSweepBody = Child("AttackSweep", topDown.transform, Vector3.up).gameObject.AddComponent<Rigidbody>();
        control.attackSweepBody.isKinematic = true;
        control.attackSweepBody.gameObject.layer = AttackSweepLayer;
        control.Weapon = Child("RightHand", topDown.transform, new Vector3(0.4f, 1, 0));
        control.Shield = Child("LeftHand", topDown.transform, new Vector3(-0.4f, 1, 0));

        KitCharacter<NPCScript>("NPC", new Vector3(0, 0, 3), "NPCLayer").tag = "NPC";
        new GameObject("NPCManager").AddComponent<NPCManager>().m_Player = topDown;

        KitPlayer<PlayerThirdPerson>("ThirdPersonPlayer", new Vector3(8, 0, 0), follow).gameObject.AddComponent<PlayerControlTEST>();
        ShooterTEST shooter = KitPlayer<PlayerThirdPerson>("Shooter", new Vector3(-8, 0, 0), follow).gameObject.AddComponent<ShooterTEST>();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        shooter.DBGUI = Ui<Text>("IKWeights", canvas.transform);

        var pickup = new GameObject("Pickup");
        pickup.transform.position = new Vector3(3, 0, 0);
        pickup.AddComponent<BoxCollider>().isTrigger = true;
        pickup.AddComponent<EquipmentHolder>().equipment = new Equipment
        {
            controller = new RuntimeAnimatorController { name = "SwordAndShield" },
            attackSounds = Clips("SwordSwing"), attackHitSounds = Clips("SwordHit"), blockSounds = Clips("ShieldBlock"),
            range = 3, attack_speed = 1.5f, damage = 25,
            weapon = Child("Sword", pickup.transform, Vector3.zero), shield = Child("Shield", pickup.transform, Vector3.zero)
        };

        // The ledge faces 20 degrees right of the world's forward; its top is 4 wide and 0.5 deep.
        var ledge = new GameObject("Ledge");
        ledge.transform.position = new Vector3(-4, 0, 0);
        ledge.transform.rotation = Quaternion.Euler(0, 20, 0);
        ledge.AddComponent<BoxCollider>().isTrigger = true;
        JumpOverTrigger jumpOver = ledge.AddComponent<JumpOverTrigger>();
        jumpOver.Target = Child("LedgeTop", ledge.transform, new Vector3(0, 1, 1));
        jumpOver.Target.localScale = new Vector3(4, 1, 0.5f);
    }

    /// <summary>A player of the kit, with its triggers and the scene's camera.</summary>
    static T KitPlayer<T>(string name, Vector3 position, BaseCamera camera) where T : Player
    {
        T player = KitCharacter<T>(name, position, "PlayerLayer");
        player.gameObject.AddComponent<TriggerManagement>();
        player.m_Camera = camera;
        return player;
    }

    /// <summary>A character of the kit: body, motor, ragdoll with its hips, sounds and stats, and an animator
    /// controller whose take-hit states raise the takingHit flag.</summary>
    static T KitCharacter<T>(string name, Vector3 position, string layer) where T : Component
    {
        var go = new GameObject(name);
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Unarmed" };
        for (int i = 0; i < 3; i++)
            animator.behaviours["TakeHit" + i] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<TakeHitBehaviour>() };
        AudioManagerGAME audio = go.AddComponent<AudioManagerGAME>();
        audio.attack1Sounds = Clips("Swing");
        audio.attackHitSounds = Clips("Hit");
        audio.attackBlockSounds = Clips("Block");
        go.AddComponent<TPCharacter>();
        go.AddComponent<RagdollManager>().RagdollBones = new[] { Child("Hips", go.transform, Vector3.up) };
        go.AddComponent<Stats>();
        return go.AddComponent<T>();
    }

    static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go.transform;
    }

    static AudioClip[] Clips(string name) { return new[] { new AudioClip { name = name } }; }
}
