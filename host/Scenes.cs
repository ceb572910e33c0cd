// The scenes of the game, built as the scene files would lay them out (the scene files are not here): each
// builder makes the GameObjects and components that the scene's scripts look up, wired as the inspector
// would wire them, with blank placeholders for art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The splash scene, the first one the game opens.</summary>
    public const string First = "Splash";

    /// <summary>Registers every scene builder and the project's layer settings, and starts the stand-in of
    /// the game's web server where its setting points at this machine.</summary>
    public static void RegisterAll()
    {
        GameWebServer.StartIfLocal(ServerConstants.SERVER_URL);
        LayerMask.layerNames[8] = "PlayerLayer";
        LayerMask.layerNames[12] = "NPCLayer";
        Engine.RegisterScene(First, BuildSplash);
        Engine.RegisterScene(JalriTecExample, BuildJalriTecExample);
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("TutorialMode", BuildTutorial);
        Engine.RegisterScene("OffLineMode", BuildOffLine);
        Engine.RegisterScene("Photon", BuildPhoton);
        Engine.RegisterScene("TapdaqDemo", BuildTapdaqDemo);
    }

    /// <summary>The screens open now: the active children of the menu manager, if the scene has one.</summary>
    public static IEnumerable<GameObject> OpenMenus()
    {
        if (Object.FindObjectOfType<MenuManager>() == null) yield break;
        foreach (Transform screen in SingeltonBase<MenuManager>.Instance.transform)
            if (screen.gameObject.activeSelf) yield return screen.gameObject;
    }

    static void BuildSplash()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Text label = Ui<Text>("LoadingLabel", canvas.transform);
        new GameObject("GameState").AddComponent<GameState>().loadingLabel = label;
    }

    // ---- helpers used by every builder ----------------------------------------------------------------

    /// <summary>A UI object with a RectTransform and the given component, under a parent.</summary>
    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
