// The offline match scene "OffLineMode" (the fallback when Photon cannot join a room), as the scene file
// would lay it out (it is not here): the OffLineModeController, the player, ten enemy bots around it, a few
// weapons on the ground, the battle HUD and the follow camera. Blank placeholders for art and sound.
using UnityEngine;

public static partial class Scenes
{
    static void BuildOffLine()
    {
        MenuManager();
        new GameObject("LoadGamePlayScreens").AddComponent<LoadGamePlayScreens>();
        SmoothFollow2 camera = FollowCamera();
        MainMenuManger menu = Hud(Mode.Offline);
        GameObject player = Object.Instantiate(PlayerPrefab(), Vector3.zero, Quaternion.identity);
        camera.target = camera.Target = player.transform;
        menu.miniMap.GetComponent<bl_MiniMap>().SetTarget(player);
        menu.gunController = player.GetComponent<InventoryGunController>();

        OffLineModeController match = new GameObject("OffLineModeController").AddComponent<OffLineModeController>();
        match.playerController = player.GetComponent<PlayerController>();
        match.playerInputController = player.GetComponent<PlayerInputController>();
        match.killCount = menu.killCount;
        match.enemyCount = Label("EnemyCount", menu.hud.transform, "10");

        Transform bots = new GameObject("Bots").transform;
        for (int i = 0; i < 10; i++)
        {
            GameObject bot = Child(bots, "Bot" + (i + 1));
            bot.transform.localPosition = Quaternion.Euler(0, 36 * i, 0) * new Vector3(0, 0, 20);
            Enemy(bot, i % 3 == 2);
        }
        Transform weapons = new GameObject("Weapons").transform;
        Pickup(weapons, "AK47", WeaponInfo.weaponName.AK47, new Vector3(0, 0, 4), true);
        Pickup(weapons, "Pistol", WeaponInfo.weaponName.Pistol, new Vector3(4, 0, 0), true);
        Pickup(weapons, "HealthKit", WeaponInfo.weaponName.HealthKit, new Vector3(-4, 0, 0), true);
    }
}
