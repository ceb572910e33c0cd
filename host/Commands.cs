// The host's input commands, as a player's touches and the engine's events; the tests drive the scenes
// through the same calls.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line and returns what it did.</summary>
    public static string Run(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "tap": return Tap(w[1]);
            case "down": return Pointer(w[1], true);
            case "up": return Pointer(w[1], false);
            case "stick": return Stick(Number(w[1]), Number(w[2]));
            case "touch": return Finger(w[1], w.Length > 3 ? new Vector2(Number(w[2]), Number(w[3])) : Vector2.zero);
            case "drag": return Drag(w[1], Number(w[2]), Number(w[3]));
            case "key": return Key(w[1]);
            case "axis": Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), Number(w[w.Length - 1])); Engine.Step(); return string.Join(" ", w);
            case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); Engine.Step(); return "mouse " + w[1] + " " + w[2];
            case "send": return Send(w[1], w[2], w.Length > 3 ? w[3] : null, w.Length > 4 ? w[4] : null);
            case "load": Engine.LoadScene(w[1]); Engine.Step(); return "scene " + Engine.ActiveScene;
            case "join": return Join(w[1]);
            case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return "time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
            case "show": return Show();
            default: return "unknown command " + w[0];
        }
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Active(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>Clicks the Button on the active object of that name, then runs a frame.</summary>
    public static string Tap(string name)
    {
        Button button = Active(name).GetComponent<Button>();
        if (button == null) throw new ArgumentException(name + " has no button");
        if (!button.interactable || !button.isActiveAndEnabled) return name + " is not interactable";
        button.OnPointerClick(new PointerEventData());
        Engine.Step();
        return "tapped " + name;
    }

    /// <summary>Pointer down or up on the active object of that name, then a frame.</summary>
    public static string Pointer(string name, bool down)
    {
        var e = new PointerEventData();
        foreach (Component c in Active(name).GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler d) d.OnPointerDown(e);
            if (!down && c is IPointerUpHandler u) u.OnPointerUp(e);
        }
        Engine.Step();
        return (down ? "down " : "up ") + name;
    }

    /// <summary>Holds the scene's on-screen joystick at (x, y), then runs a frame.</summary>
    public static string Stick(float x, float y)
    {
        var stick = UnityEngine.Object.FindObjectOfType<CnControls.SimpleJoystick>();
        if (stick == null) throw new ArgumentException("no joystick on screen");
        stick.Move(x, y);
        Engine.Step();
        return "stick " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>One finger on the screen in that phase (Began, Moved, Stationary, Ended) at a point (pixels from the
    /// bottom left), held until the next touch; "none" lifts it. Then a frame.</summary>
    public static string Finger(string phase, Vector2 point)
    {
        if (phase == "none") Input.SetTouches();
        else Input.SetTouches(new Touch { phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), phase), position = point });
        Engine.Step();
        return "touch " + phase;
    }

    /// <summary>A drag gesture of (dx, dy) on the DragRecognizer of the active object NAME, or else on the
    /// scene's first DragRecognizer, then a frame.</summary>
    public static string Drag(string name, float dx, float dy)
    {
        GameObject go = GameObject.Find(name);
        DragRecognizer drag = go != null ? go.GetComponent<DragRecognizer>() : null;
        if (drag == null) drag = UnityEngine.Object.FindObjectOfType<DragRecognizer>();
        if (drag == null) throw new ArgumentException("no drag recognizer on screen");
        drag.RaiseDrag(new Vector2(dx, dy));
        Engine.Step();
        return "dragged " + drag.name;
    }

    /// <summary>A key, mouse button or input button of the engine's Input, down for one frame.</summary>
    public static string Key(string name)
    {
        Input.Press(name);
        Engine.Step();
        return "key " + name;
    }

    /// <summary>SendMessage to the active object: with OTHER, a trigger message gets OTHER's collider and a
    /// collision message a Collision with it; without, or with numbers, an animation event of a clip playing at
    /// full weight gets an AnimationEvent with those int and float parameters.</summary>
    public static string Send(string name, string message, string other, string number = null)
    {
        GameObject target = Active(name);
        var e = new AnimationEvent { animatorClipInfo = new AnimatorClipInfo { weight = 1 } };
        object arg = e;
        if (int.TryParse(other, out e.intParameter))
        {
            if (number != null) e.floatParameter = Number(number);
        }
        else if (other != null)
        {
            Collider collider = Active(other).GetComponent<Collider>();
            arg = !message.StartsWith("OnCollision") ? (object)collider : new Collision
            {
                collider = collider,
                contacts = new[] { new ContactPoint { point = collider.transform.position, otherCollider = collider, thisCollider = target.GetComponent<Collider>() } },
            };
        }
        target.SendMessage(message, arg);
        Engine.Step();
        return "sent " + message + " to " + name;
    }

    /// <summary>Another player NAME in the room (a room of one here): another client's copy of the local player's
    /// networked object, not owned here, which the buffered RPCs and the observed state reach as they reach any
    /// copy. Runs frames till the player's values (sent 2 s after it spawns) have reached it, then names it.</summary>
    public static string Join(string name)
    {
        PlayerController player = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault(p => p.p_view.isMine);
        if (player == null) throw new ArgumentException("no player of this client in the room");
        GameObject copy = PhotonNetwork.InstantiateCopy(player.gameObject);
        copy.name = name;
        for (float end = Time.time + 2.1f; copy.CompareTag("Player") && Time.time < end;) Engine.Step();
        PlayerController other = copy.GetComponent<PlayerController>();
        other.playerData.playerName = other.infoUI.text = name;
        return "joined " + name;
    }

    /// <summary>The active scene, the open screens and the texts on screen.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene " + Engine.ActiveScene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (GameObject menu in Scenes.OpenMenus()) sb.Append("\nmenu " + menu.name);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            sb.Append("\ntext " + t.gameObject.name + ": " + t.text);
        return sb.ToString();
    }
}
