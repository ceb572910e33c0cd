// Stand-in for Unity's built-in components and assets: Animator (stores its parameters and the last state or
// trigger asked for, enters and exits its states' behaviours, follows its triggers' and states' transitions;
// animation events reach the scripts only through SendMessage), AudioSource (records play/stop/mute/clip),
// Camera, renderers, particles, lights and art assets. Plain value holders: nothing is drawn, played or
// animated. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { public float length = 1; }
    public class RuntimeAnimatorController : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>Nothing is drawn here: the host or a test says whether a camera sees it.</summary>
        public bool isVisible;
        public Material material, sharedMaterial;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        float Tan { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            Vector3 dir = transform.forward + transform.right * (nx * Tan * Aspect) + transform.up * (ny * Tan);
            return new Ray(transform.position, dir);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformDirection(p - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (local.z * Tan * Aspect) / 2, 0.5f + local.y / (local.z * Tan) / 2, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Light : Behaviour
    {
        public float range = 10;
        public Color color = Color.white;
    }

    /// <summary>Draws nothing; it counts as playing for its duration from when it is made or played.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        bool playing = true;
        double startedAt = Engine.time;
        public bool isPlaying { get { return playing && (loop || Engine.time < startedAt + duration); } }
        public void Play() { playing = true; startedAt = Engine.time; }
        public void Stop() { playing = false; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        bool playing;
        /// <summary>Every clip started on this source, for the host and the tests to read back.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; played.Add(clip); }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { played.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    // ---- Animator -------------------------------------------------------------------------------------

    public enum HumanBodyBones { Hips, LeftUpperLeg, RightUpperLeg, Spine, Chest, Neck, Head, LeftHand, RightHand }
    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
    public struct AnimatorClipInfo { public float weight; }
    public class AnimationEvent
    {
        public int intParameter;
        public float floatParameter;
        public AnimatorClipInfo animatorClipInfo;
    }
    public struct AnimatorStateInfo
    {
        public float normalizedTime, length;
        public int fullPathHash, shortNameHash;
        public bool loop;
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Stores its parameters and the last state or trigger asked for; it plays nothing.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        /// <summary>The last state asked for with Play or CrossFade, and the last trigger set.</summary>
        public string lastState, lastTrigger;
        /// <summary>What IK was last asked to look at (the IK pass sends OnAnimatorIK each frame).</summary>
        public Vector3 lookAtPosition;
        /// <summary>The state machine behaviours of the controller's states, by state name: entered when Play or
        /// CrossFade starts the state, exited when another starts or the state's one-second clip is over.</summary>
        public Dictionary<string, StateMachineBehaviour[]> behaviours { get { return machine.behaviours; } }
        /// <summary>The controller's transitions: a trigger's name to the state that it starts, a state's name to the
        /// state that follows when its clip is over.</summary>
        public Dictionary<string, string> transitions { get { return machine.transitions; } }
        [SerializeField] StateMachine machine = new StateMachine();
        /// <summary>The states, as the controller asset holds them: an instantiated copy shares its original's.</summary>
        class StateMachine : Object
        {
            public readonly Dictionary<string, StateMachineBehaviour[]> behaviours = new Dictionary<string, StateMachineBehaviour[]>();
            public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        }
        string current;
        double stateStartedAt;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        T Get<T>(int id) { object v; return parameters.TryGetValue(id, out v) && v is T t ? t : default(T); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetTrigger(string name)
        {
            parameters[StringToHash(name)] = true;
            lastTrigger = name;
            string state;
            if (transitions.TryGetValue(name, out state)) Play(state);
        }
        public void SetTrigger(int id) { parameters[id] = true; lastTrigger = id.ToString(); }

        public void Play(string state) { Play(state, 0, 0); }
        public void Play(string state, int layer) { Play(state, layer, 0); }
        public void Play(string state, int layer, float normalizedTime)
        {
            Leave();
            lastState = current = state;
            stateStartedAt = Engine.time;
            foreach (StateMachineBehaviour b in Behaviours(state)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
        }
        void Leave()
        {
            if (current == null) return;
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            StateMachineBehaviour[] left = Behaviours(current);
            current = null;
            foreach (StateMachineBehaviour b in left) b.OnStateExit(this, info, 0);
        }
        static int Hash(string state) { int h; return state == null ? 0 : int.TryParse(state, out h) ? h : StringToHash(state); }
        StateMachineBehaviour[] Behaviours(string state)
        {
            foreach (KeyValuePair<string, StateMachineBehaviour[]> b in behaviours)
                if (StringToHash(b.Key) == Hash(state)) return b.Value;
            return new StateMachineBehaviour[0];
        }
        /// <summary>The loop's animation pass, after Update: the state's clip ends, then the IK pass.</summary>
        internal void Evaluate()
        {
            if (current != null && Engine.time - stateStartedAt + 1e-6 >= 1)
            {
                string next;
                transitions.TryGetValue(current, out next);
                Leave();
                if (next != null) Play(next);
            }
            gameObject.SendMessage("OnAnimatorIK", 0);
        }
        public void Play(int state, int layer, float normalizedTime) { Play(state.ToString(), layer, normalizedTime); }
        public void Play(int state) { Play(state, 0, 0); }
        public void CrossFade(string state, float t) { Play(state); }
        public void CrossFade(int state, float t) { Play(state); }
        public void CrossFade(string state, float t, int layer) { Play(state); }
        public void CrossFade(int state, float t, int layer) { Play(state); }
        public void CrossFade(string state, float t, int layer, float normalizedTime) { Play(state); }
        public void CrossFade(int state, float t, int layer, float normalizedTime) { Play(state); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            int hash = Hash(current);
            return new AnimatorStateInfo { shortNameHash = hash, fullPathHash = hash, length = 1, normalizedTime = (float)(Engine.time - stateStartedAt) };
        }
        public bool HasState(int layer, int stateId) { return true; }
        public Transform GetBoneTransform(HumanBodyBones bone) { return FindDeep(transform, bone.ToString()); }
        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform c in t.children)
            {
                if (c.gameObject.name == name) return c;
                Transform found = FindDeep(c, name);
                if (found != null) return found;
            }
            return null;
        }
        public void SetLookAtWeight(float weight, float body = 0, float head = 1, float eyes = 0, float clamp = 0.5f) { }
        public void SetLookAtPosition(Vector3 p) { lookAtPosition = p; }
    }
}
