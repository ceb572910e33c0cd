// Base of the tests: a fresh engine, an empty PlayerPrefs file of the test's own and the host's scene
// builders, as the program starts.
using System;
using System.IO;
using System.Reflection.Emit;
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
        // A new run of the program: the game's static state starts over. (Invoking a type initializer by
        // reflection does not run it again once it has run; a call from IL does.)
        foreach (Type t in new[] { typeof(GameConstants), typeof(UnityStandardAssets.Utility.InputManager), typeof(JalriTec.HashIDs) })
        {
            var rerun = new DynamicMethod("Rerun" + t.Name, null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
        UnityEngine.Random.InitState(1);
        Scenes.RegisterAll();
    }

    public void Dispose() { File.Delete(prefs); }
}
