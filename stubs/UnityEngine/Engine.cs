// Stand-in for the Unity engine's player loop (not a Unity API): the frame loop that the host and the tests
// drive. It runs Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy in Unity's order,
// Invoke, coroutines, deferred Destroy, Instantiate as a deep copy, and scene loads through the builders
// that the host registers by scene name. Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame of the loop (50 frames a second).</summary>
        public const float FrameTime = 0.02f;
        /// <summary>Exceptions thrown by the scripts' callbacks; the loop logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingActivation = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static int loading;
        static string pendingScene;
        internal static double time, realtime;
        internal static int frame;
        internal static string activeScene = "";

        class InvokeCall { public MonoBehaviour owner; public string method; public double at; public float repeat; }

        // ---- scenes -------------------------------------------------------------------------------------

        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
        public static string ActiveScene { get { return activeScene; } }

        /// <summary>Loads a scene at once: every object not kept by DontDestroyOnLoad goes, then the builder runs.</summary>
        public static void LoadScene(string name)
        {
            Action builder;
            if (!sceneBuilders.TryGetValue(name, out builder))
            {
                // An unknown scene is logged as a plain message and skipped, whereas Unity logs an
                // error when asked to load a scene that is not in the build.
                Debug.Log("Scene '" + name + "' is not built yet");
                return;
            }
            // The old objects go and the builder runs within this call, whereas Unity's
            // SceneManager.LoadScene completes the load only in the next frame; Step gets the
            // deferred form through RequestScene instead.
            foreach (GameObject go in SceneObjects().ToArray())
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            activeScene = name;
            Debug.Log("Loaded scene " + name);
            loading++;
            try { builder(); }
            finally { EndLoading(); }
        }
        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Makes a prefab: an object that is never in the scene until it is instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            Refresh(go);
            return go;
        }

        /// <summary>Starts from nothing: no objects, scenes, prefabs, pending calls; time 0; PlayerPrefs re-read.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pendingActivation.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            sceneBuilders.Clear(); Errors.Clear();
            loading = 0; pendingScene = null; activeScene = "";
            time = realtime = 0; frame = 0;
            Time.timeScale = 1;
            Resources.registry.Clear();
            Input.Reset();
            PlayerPrefs.Reload();
            Social.Reset();
            Application.openedURL = null;
        }

        // ---- the frame loop -----------------------------------------------------------------------------

        public static void Step() { Step(FrameTime); }
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledDeltaTime = dt;
            RunStarts();
            // FixedUpdate runs exactly once per Step, whatever dt is; Unity runs it as many times
            // as whole fixed timesteps fit into the elapsed time, which can be zero or several in
            // one frame.
            ForEachActive("FixedUpdate");
            Resume(c => c.waitFor is WaitForFixedUpdate);
            ForEachActive("Update");
            foreach (Animator a in FindAll(typeof(Animator)).ToList()) if (a.enabled) a.Evaluate();
            Resume(c => !(c.waitFor is WaitForEndOfFrame || c.waitFor is WaitForFixedUpdate)
                        && (!(c.waitFor is WaitForSeconds) || time + 1e-6 >= c.resumeAt)
                        && (!(c.waitFor is Coroutine) || ((Coroutine)c.waitFor).done));
            RunInvokes();
            ForEachActive("LateUpdate");
            Resume(c => c.waitFor is WaitForEndOfFrame);
            RunDestroys();
            Input.EndFrame();
            PlayerPrefs.Save();
            time += Time.deltaTime;
            realtime += dt;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Runs frames for that many seconds of game time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.effectiveActive && !go.destroyed)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabled) list.Add(mb);
            return list;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    CallMessage(mb, "Start", null);
                }
        }

        static void ForEachActive(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb.started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, null) != null)
                    CallMessage(mb, message, null);
        }

        // ---- object registry and lifecycle --------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.effectiveActive = go.inScene && go.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed && go.inScene).ToList();
        }

        internal static IEnumerable<Object> FindAll(Type t)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>Brings the lifecycle of a subtree in line with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            bool now = go.inScene && go.activeInHierarchy;
            if (now != go.effectiveActive)
            {
                go.effectiveActive = now;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (now) Activate(mb); else Deactivate(mb);
                    }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (loading > 0) { pendingActivation.Add(mb); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (mb.IsAlive && mb.enabled && mb.gameObject.effectiveActive && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                CallMessage(mb, "OnEnable", null);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                CallMessage(mb, "OnDisable", null);
            }
            StopCoroutines(mb, c => true);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.IsAlive || !mb.awoken || !mb.gameObject.effectiveActive) return;
            if (mb.enabled && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                CallMessage(mb, "OnEnable", null);
            }
            else if (!mb.enabled && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                CallMessage(mb, "OnDisable", null);
            }
        }

        static void EndLoading()
        {
            if (--loading > 0) return;
            while (pendingActivation.Count > 0)
            {
                MonoBehaviour[] batch = pendingActivation.ToArray();
                pendingActivation.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (mb.IsAlive && mb.gameObject.effectiveActive) Activate(mb);
            }
        }

        internal static void Destroy(Object o, float delay)
        {
            if (ReferenceEquals(o, null)) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(o, time + delay));
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(p => p.Value <= time + 1e-6).ToList();
            foreach (var p in due) destroyQueue.Remove(p);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // Every OnDestroy still finds the object's other components, as in Unity.
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) EndBehaviour(mb);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.effectiveActive = false;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.destroyed = true;
                if (c.gameObject != null) c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Deactivate(mb);
            invokes.RemoveAll(i => i.owner == (object)mb);
            if (mb.awoken) CallMessage(mb, "OnDestroy", null);
        }

        // ---- method calls by name -----------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name;
            MethodInfo[] candidates;
            if (!methodCache.TryGetValue(key, out candidates))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                            && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                candidates = list.ToArray();
                methodCache[key] = candidates;
            }
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            return arg != null ? (one ?? zero) : (zero ?? one);
        }

        /// <summary>Calls a method by name, as Unity's messages, Invoke and StartCoroutine(string) do.</summary>
        internal static object CallMethod(MonoBehaviour target, string name, object arg, bool report)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg);
            if (m == null)
            {
                if (report) Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>A message (Awake, Update, SendMessage, ...): a missing receiver is fine; an IEnumerator result runs as a coroutine.</summary>
        internal static void CallMessage(MonoBehaviour target, string name, object arg)
        {
            if (FindMethod(target.GetType(), name, arg) == null) return;
            if (CallMethod(target, name, arg, false) is IEnumerator routine && target.IsAlive && target.gameObject.effectiveActive)
                StartCoroutine(target, routine, null);
        }

        // ---- Invoke ---------------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, at = time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.Where(i => i.at <= time + 1e-6).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(call)) continue;
                if (call.repeat > 0 && call.owner.IsAlive) call.at += call.repeat; else invokes.Remove(call);
                if (call.owner.IsAlive) CallMethod(call.owner, call.method, null, true);
            }
        }

        // ---- coroutines -----------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.IsAlive || !owner.gameObject.effectiveActive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.resumeFrame != frame && ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.resumeFrame = frame;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
                if (y is WaitForEndOfFrame) co.resumeFrame = -1;
                return;
            }
        }

        // ---- Instantiate ----------------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            loading++;
            GameObject root;
            try
            {
                root = CloneObject(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                Refresh(root);
            }
            finally { EndLoading(); }
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.effectiveActive = false;
            go.activeSelfValue = source.activeSelfValue;
            go.tag = source.tag;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.attachedTo = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            // Any struct counts as serialized here, with or without [Serializable]; Unity
            // serializes a custom struct only when it is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            // A list of lists, or an array of arrays via the line above, passes because only the
            // element type is checked; Unity does not serialize such nested containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(target, Remap(f.GetValue(source), map, depth));
        }

        static object Remap(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) { object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (t.IsValueType || value is string) return value;
            if (value is Events.UnityEventBase ev) return ev.CloneRemapped(x => Remap(x, map, depth + 1));
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
                return copy;
            }
            if (depth > 7) return null;
            // A [Serializable] class without a parameterless constructor is made without one, as Unity's serializer does.
            object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }
    }
}
