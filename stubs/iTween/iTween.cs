// Stand-in for the iTween asset (Hash, ValueTo, MoveTo, Stop, EaseType, LoopType), written from the game's
// calls: each tween is an iTween component on its object that runs linearly on the engine stand-in's game
// time, and calls its onupdate (with the current value) and oncomplete methods by name through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { none, loop, pingPong }

    Hashtable args;
    Vector3[] points;        // a move: from the start position through each point of the path
    float from, to;          // a value tween
    float delay, time, passed;
    bool isLocal, backwards;
    LoopType loopType;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Counts from "from" to "to", sending each value to "onupdate" on "onupdatetarget".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>Moves to "position", or along "path", in world or ("islocal") local space.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        tween.isLocal = args["islocal"] is bool local && local;
        tween.loopType = args["looptype"] is LoopType loop ? loop : LoopType.none;
        var list = new List<Vector3> { tween.isLocal ? target.transform.localPosition : target.transform.position };
        if (args["path"] is Vector3[] path) list.AddRange(path);
        else list.Add((Vector3)args["position"]);
        tween.points = list.ToArray();
    }

    /// <summary>Stops the tweens on that object.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static iTween Launch(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        return tween;
    }

    void Update()
    {
        passed += Time.deltaTime;
        if (passed < delay - 1e-4f) return;
        float p = time > 0 ? Mathf.Clamp01((passed - delay) / time) : 1;
        if (p > 1 - 1e-4f) p = 1;
        Apply(backwards ? 1 - p : p);
        if (p < 1) return;
        if (loopType == LoopType.none)
        {
            enabled = false;
            Destroy(this);
            Call("oncomplete", "oncompletetarget", null);
            return;
        }
        passed = delay = 0;
        if (loopType == LoopType.pingPong) backwards = !backwards;
    }

    void Apply(float p)
    {
        if (points == null)
        {
            Call("onupdate", "onupdatetarget", Mathf.Lerp(from, to, p));
            return;
        }
        float s = p * (points.Length - 1);
        int i = Mathf.Min((int)s, points.Length - 2);
        Vector3 position = Vector3.Lerp(points[i], points[i + 1], s - i);
        if (isLocal) transform.localPosition = position;
        else transform.position = position;
    }

    void Call(string methodKey, string targetKey, object value)
    {
        string method = args[methodKey] as string;
        if (method == null) return;
        GameObject target = args[targetKey] as GameObject;
        (target != null ? target : gameObject).SendMessage(method, value);
    }
}
