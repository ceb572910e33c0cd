// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.SceneManagement:
// UI components hold their values (nothing is drawn); Button.onClick is a UnityEvent whose listeners and persistent calls run
// when the host taps the button; EventTrigger forwards pointer events as the inspector wires them.
// Unity is not available here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are delegates; on Instantiate, those bound to a component of the copied tree are
    /// bound to its copy, as Unity does for listeners set in the inspector. Persistent calls are the
    /// inspector's own: a public method of an object by name, with the argument the inspector gave it, if
    /// any; they run first, are bound to the copy of their object on Instantiate and are kept by
    /// RemoveAllListeners, as in Unity.</summary>
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        readonly List<KeyValuePair<Object, MethodInfo>> calls = new List<KeyValuePair<Object, MethodInfo>>();
        readonly List<object[]> arguments = new List<object[]>();
        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
                copy.listeners.Add(d.Target is Object target && !ReferenceEquals(remap(target), target)
                    ? Delegate.CreateDelegate(d.GetType(), remap(target), d.Method) : d);
            for (int i = 0; i < calls.Count; i++)
            {
                copy.calls.Add(new KeyValuePair<Object, MethodInfo>((Object)remap(calls[i].Key), calls[i].Value));
                copy.arguments.Add(arguments[i]);
            }
            return copy;
        }
        public void AddPersistentListener(Object target, string method, params object[] argument)
        {
            calls.Add(new KeyValuePair<Object, MethodInfo>(target, target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == argument.Length)));
            arguments.Add(argument);
        }
        protected void InvokePersistent()
        {
            for (int i = 0; i < calls.Count; i++)
            {
                if (calls[i].Key == null) continue;
                try { calls[i].Value.Invoke(calls[i].Key, arguments[i]); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { InvokePersistent(); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position, delta, pressPosition; }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

    /// <summary>The inspector's way to send pointer events to any method: one entry per event type.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData e) { foreach (Entry t in triggers.ToArray()) if (t.eventID == id) t.callback.Invoke(e); }
        public void OnPointerDown(PointerEventData e) { Execute(EventTriggerType.PointerDown, e); }
        public void OnPointerUp(PointerEventData e) { Execute(EventTriggerType.PointerUp, e); }
        public void OnPointerClick(PointerEventData e) { Execute(EventTriggerType.PointerClick, e); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Button : Behaviour, EventSystems.IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
        public void OnPointerClick(EventSystems.PointerEventData e) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
}

namespace UnityEngine.SceneManagement
{

    public static class SceneManager
    {
        /// <summary>At the end of the frame: every object not kept by DontDestroyOnLoad goes, then the scene's builder runs.</summary>
        public static void LoadScene(string name) { Engine.RequestScene(name); }
    }
}
