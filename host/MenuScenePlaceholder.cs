// A stand-in for the menu manager's builder until the "Menu" scene's own lands (host/MenuScene.cs): the
// MenuManager with blank screens for the states the battle scenes load, and the achievements list.
using UnityEngine;

public static partial class Scenes
{
    public static MenuManager MenuManager()
    {
        var manager = new GameObject("MenuManager", typeof(RectTransform), typeof(Canvas)).AddComponent<MenuManager>();
        manager.BgSound = Sound(manager.gameObject, "Music");
        var states = (MenuManager.MenuStates[])System.Enum.GetValues(typeof(MenuManager.MenuStates));
        manager.menus = new MenuManager.Menu[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            GameObject screen = Engine.Prefab(states[i].ToString());
            screen.AddComponent<DestoryWithAnimation>().animations = new TransitionMove2[0];
            screen.GetComponent<DestoryWithAnimation>().objectsToDisable = new GameObject[0];
            if (states[i] == global::MenuManager.MenuStates.LOADING) screen.AddComponent<LoadingController>().sound = Sound(screen, "Loading");
            manager.menus[i] = new MenuManager.Menu { name = states[i].ToString(), state = states[i], menuPrefab = screen };
        }
        var achievements = new GameObject("AchievementsManager").AddComponent<AchievementsManager>();
        var types = (AchievementInfo.AchievementType[])System.Enum.GetValues(typeof(AchievementInfo.AchievementType));
        achievements.achievements = new AchievementInfo[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            achievements.achievements[i] = ScriptableObject.CreateInstance<AchievementInfo>();
            achievements.achievements[i].achievementType = types[i];
            achievements.achievements[i].googleKey = types[i].ToString();
        }
        return manager;
    }
}
