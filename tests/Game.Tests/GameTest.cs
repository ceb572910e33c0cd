// Base of the tests: a fresh engine, an empty PlayerPrefs file of the test's own and the host's scene
// builders, as the program starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly Dictionary<FieldInfo, object> StartValues = new[] { typeof(GameConstants), typeof(UnityStandardAssets.Utility.InputManager), typeof(JalriTec.HashIDs) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
        Debug.unityLogger.logEnabled = false;
        Engine.Reset();
        // A new run of the program: the game's static state starts over (the runtime runs a type
        // initializer only once, so the values it gave are put back; a list starts empty again).
        foreach (KeyValuePair<FieldInfo, object> f in StartValues)
            f.Key.SetValue(null, f.Value is IList ? Activator.CreateInstance(f.Value.GetType()) : f.Value);
        UnityEngine.Random.InitState(1);
        Scenes.RegisterAll();
    }

    public void Dispose() { File.Delete(prefs); }
}
