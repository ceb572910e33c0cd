// Stand-in for the LeanTween asset (LeanTween.move, moveLocal, moveLocalX/Y/Z, scale and LTDescr's
// setOnComplete and setLoopPingPong), written from the game's calls: the tweens run linearly on the engine
// stand-in's game time, from one runner object kept across scenes, whether or not their object is active.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Runner runner;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, t.position, to, time, v => t.position = v);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, t.localPosition, to, time, v => t.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 0, to, time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 1, to, time); }
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return MoveLocalAxis(gameObject, 2, to, time); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, t.localScale, to, time, v => t.localScale = v);
    }

    // Moves one local axis and leaves the other two to whatever else moves them.
    static LTDescr MoveLocalAxis(GameObject gameObject, int axis, float value, float time)
    {
        Transform t = gameObject.transform;
        Vector3 to = t.localPosition;
        to[axis] = value;
        return Add(gameObject, t.localPosition, to, time, v => { Vector3 p = t.localPosition; p[axis] = v[axis]; t.localPosition = p; });
    }

    static LTDescr Add(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        if (runner == null)
        {
            tweens.Clear();
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        var tween = new LTDescr { target = target, from = from, to = to, time = time, set = set };
        tweens.Add(tween);
        return tween;
    }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
            {
                if (tween.target == null) { tweens.Remove(tween); continue; }
                if (!tween.Step(Time.deltaTime)) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }
}

/// <summary>One running tween: a Vector3 eased linearly from its start to its end.</summary>
public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal Action<Vector3> set;
    internal Action onComplete;
    internal bool pingPong;

    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

    /// <summary>Goes to the end and back again, each way in the tween's time, until its object is gone.</summary>
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    /// <summary>Advances the tween; true once it has reached its end.</summary>
    internal bool Step(float dt)
    {
        passed += dt;
        float p = time > 0 ? passed / time : 1;
        bool done = !pingPong && p >= 1 - 1e-4f;
        set(Vector3.LerpUnclamped(from, to, done ? 1 : pingPong ? Mathf.PingPong(p, 1) : p));
        return done;
    }
}
