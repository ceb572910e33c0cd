// A stop-gap until the menu scene's builder lands (issue 7): the MenuManager that a battle scene holds,
// with blank screens for the menus the "Photon" scene opens and the result screen's labels and buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The MenuManager prefab's instance (kept across scenes), with its menu screens.</summary>
    public static MenuManager MenuManager()
    {
        new GameObject("AchievementsManager").AddComponent<AchievementsManager>().achievements = new AchievementInfo[0];
        var manager = new GameObject("MenuManager", typeof(RectTransform), typeof(Canvas)).AddComponent<MenuManager>();
        manager.BgSound = Sound(manager.gameObject, "Music");
        manager.killAnimation = Engine.Prefab("KillAnimation");
        manager.menus = new[]
        {
            Screen(global::MenuManager.MenuStates.VICTORY, "Victory", true),
            Screen(global::MenuManager.MenuStates.FAIL, "Fail", true),
            Screen(global::MenuManager.MenuStates.LEVELFAILED, "LevelFailed", false),
            Screen(global::MenuManager.MenuStates.CHARACTERSELECTION, "CharacterSelection", false),
        };
        return manager;
    }

    static MenuManager.Menu Screen(MenuManager.MenuStates state, string name, bool result)
    {
        GameObject prefab = Engine.Prefab(name);
        if (result)
        {
            ResultScreenController screen = prefab.AddComponent<ResultScreenController>();
            screen.rankLabel = Label("Rank", prefab.transform);
            screen.gems = Label("Gems", prefab.transform);
            TapButton("BattleButton", prefab.transform, screen.OnBattle);
            TapButton("MenuButton", prefab.transform, screen.OnMenu);
        }
        return new MenuManager.Menu { name = name, state = state, menuPrefab = prefab };
    }
}
