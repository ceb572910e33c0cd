// Base of the tests: a fresh engine, an empty PlayerPrefs file of the test's own and the host's scene
// builders, as the program starts.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
        Debug.unityLogger.logEnabled = false;
        Engine.Reset();
        // A new run of the program: the game's static state starts over.
        foreach (Type t in new[] { typeof(GameConstants), typeof(UnityStandardAssets.Utility.InputManager), typeof(JalriTec.HashIDs) })
            t.TypeInitializer.Invoke(null, null);
        UnityEngine.Random.InitState(1);
        Scenes.RegisterAll();
    }

    public void Dispose() { File.Delete(prefs); }
}
