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
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
        Debug.unityLogger.logEnabled = false;
        Engine.Reset();
        // A new run of the program: the game's static state starts over, from the values it had before the
        // first test (the runtime does not run a type initializer twice).
        if (start == null)
            start = new[] { typeof(GameConstants), typeof(UnityStandardAssets.Utility.InputManager), typeof(JalriTec.HashIDs),
                            typeof(InAppHandler), typeof(PreferenceManager) }
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
        foreach (var field in start) field.Key.SetValue(null, Copy(field.Value));
        GameAnalyticsSDK.GameAnalytics.events.Clear();
        Prime31.GoogleIAB.answerPaid = false;
        UnityEngine.Random.InitState(1);
        Scenes.RegisterAll();
    }

    static Dictionary<FieldInfo, object> start;

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is IList list) return Activator.CreateInstance(list.GetType(), list);
        return value;
    }

    public void Dispose() { File.Delete(prefs); }
}
