// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour, ScriptableObject):
// Unity is not available here. Destroyed objects, and components made with `new` instead of AddComponent,
// compare equal to null as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's HideFlags values are defined here, with 61 as HideAndDontSave, as in
    /// Unity.
    /// </summary>
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        [SerializeField] string m_Name;
        internal bool destroyed;
        public HideFlags hideFlags;

        public string name
        {
            get { return this is Component c ? (c.attachedTo != null ? c.attachedTo.name : null) : m_Name; }
            set { if (this is Component c) { if (c.attachedTo != null) c.attachedTo.name = value; } else m_Name = value; }
        }

        internal virtual bool IsAlive { get { return !destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || !a.IsAlive;
            bool bNull = ReferenceEquals(b, null) || !b.IsAlive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !IsAlive); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Engine.Destroy(o, 0); }
        public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() { return (T)(object)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            foreach (Object o in Engine.FindAll(t)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>()
        {
            var list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)(object)o);
            return list.ToArray();
        }

        public static Object Instantiate(Object o) { return Engine.Clone(o, null, null, null); }
        public static Object Instantiate(Object o, Vector3 p, Quaternion q) { return Engine.Clone(o, p, q, null); }
        public static Object Instantiate(Object o, Transform parent) { return Engine.Clone(o, null, null, parent); }
        public static Object Instantiate(Object o, Vector3 p, Quaternion q, Transform parent) { return Engine.Clone(o, p, q, parent); }
        public static T Instantiate<T>(T o) where T : Object { return (T)Engine.Clone(o, null, null, null); }
        public static T Instantiate<T>(T o, Vector3 p, Quaternion q) where T : Object { return (T)Engine.Clone(o, p, q, null); }
        public static T Instantiate<T>(T o, Transform parent) where T : Object { return (T)Engine.Clone(o, null, null, parent); }
        public static T Instantiate<T>(T o, Vector3 p, Quaternion q, Transform parent) where T : Object { return (T)Engine.Clone(o, p, q, parent); }
    }

    public class Component : Object
    {
        internal GameObject attachedTo;

        internal override bool IsAlive { get { return !destroyed && attachedTo != null; } }

        public GameObject gameObject { get { return attachedTo; } }
        public Transform transform { get { return attachedTo != null ? attachedTo.transform : null; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string method) { gameObject.SendMessage(method); }
        public void SendMessage(string method, object arg) { gameObject.SendMessage(method, arg); }
        public void BroadcastMessage(string method) { gameObject.BroadcastMessage(method); }
        public void BroadcastMessage(string method, object arg) { gameObject.BroadcastMessage(method, arg); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled { get { return IsAlive && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only the constructor runs here, with non-public constructors allowed; Unity's
        /// CreateInstance also sends the new instance its Awake and OnEnable messages.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) { return (ScriptableObject)Activator.CreateInstance(t, true); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    /// <summary>
    /// The tooltip text, header text, space height and range bounds given to these constructors are
    /// dropped; Unity's attributes keep them in public fields (tooltip, header, height, min and
    /// max).
    /// </summary>
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string s) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float f) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string s) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float a, float b) { } }
    /// <summary>
    /// The menu path is dropped here; Unity keeps it in the attribute.
    /// </summary>
    public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;
        /// <summary>
        /// Unity also offers a constructor taking three types, which is not defined here.
        /// </summary>
        public RequireComponent(Type t) { types = new[] { t }; }
        public RequireComponent(Type t, Type u) { types = new[] { t, u }; }
    }
}
