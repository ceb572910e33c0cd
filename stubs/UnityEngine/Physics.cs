// Stand-in for Unity's physics (colliders, Rigidbody, Physics queries, layers): no dynamics. Queries test the
// enabled colliders of the scene's active objects by simple axis-aligned bounds around their transforms;
// a body's sweep passes through the layers the collision matrix ignores; trigger and collision messages are sent
// by the host or a test. Unity is not available here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public PhysicMaterial material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        protected virtual Vector3 LocalExtents { get { return Vector3.one * 0.5f; } }
        /// <summary>
        /// Rotation is ignored: the box stays aligned to the world axes and sized by the per-axis
        /// scaled extents, whereas Unity's bounds enclose the rotated shape.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 e = Vector3.Scale(LocalExtents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), e * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalExtents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 LocalExtents { get { return Vector3.one * radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        public int direction = 1;
        protected override Vector3 LocalExtents
        {
            get
            {
                Vector3 e = Vector3.one * radius;
                e[direction] = Math.Max(radius, height / 2);
                return e;
            }
        }
    }


    public class PhysicMaterial : Object { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct ContactPoint { public Vector3 point, normal; public Collider otherCollider, thisCollider; }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    /// <summary>
    /// Acceleration takes the value 1 here, the same as Impulse, where Unity gives it 5; so an
    /// Acceleration force is treated as an impulse.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }

    /// <summary>Holds velocity, forces and constraints; nothing integrates them.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, detectCollisions = true, freezeRotation;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Velocity changes at once here, whereas Unity applies the force in the next physics step.
        /// Force divides by mass over one fixed step. Impulse and, because of the enum values,
        /// Acceleration divide by mass only. VelocityChange adds the force unchanged.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass
                      : mode == ForceMode.Impulse ? force / mass : force;
        }
        /// <summary>
        /// A ray is cast from the body's position instead of sweeping the shapes of its colliders
        /// as Unity does. The colliders hit are filtered by the layers this body's layer passes
        /// through.
        /// </summary>
        public bool SweepTest(Vector3 direction, out RaycastHit hit, float distance, QueryTriggerInteraction q)
        {
            return Physics.Raycast(position, direction, out hit, distance, Physics.DefaultRaycastLayers & ~Physics.ignoredLayers[gameObject.layer], q);
        }
    }

    public class ConstantForce : Behaviour { public Vector3 force, relativeForce; }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        /// <summary>Layer names of the project settings: Unity's built-in layers; the host adds the project's.</summary>
        public static readonly string[] layerNames = new string[32];
        static LayerMask()
        {
            layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water"; layerNames[5] = "UI";
        }
        public int value;
        public static int NameToLayer(string name) { return Array.IndexOf(layerNames, name); }
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        /// <summary>The project's layer collision matrix: for each layer, the layers its bodies pass through.</summary>
        internal static readonly int[] ignoredLayers = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1] = ignore ? ignoredLayers[layer1] | 1 << layer2 : ignoredLayers[layer1] & ~(1 << layer2);
            ignoredLayers[layer2] = ignore ? ignoredLayers[layer2] | 1 << layer1 : ignoredLayers[layer2] & ~(1 << layer1);
        }

        static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger));
        }

        /// <summary>Distance along the ray at which it enters the box, or -1; a ray starting inside gives 0.</summary>
        static float Enter(Bounds b, Vector3 origin, Vector3 dir, out Vector3 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) return -1;
                    continue;
                }
                float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                float sign = -1;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1; }
                if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = sign; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1;
            }
            if (tmax < 0) return -1;
            return Math.Max(tmin, 0);
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int mask, QueryTriggerInteraction q, bool keepStartInside)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders(mask, q))
            {
                Bounds b = c.bounds;
                b.extents += Vector3.one * radius;
                Vector3 normal;
                float d = Enter(b, origin, dir, out normal);
                if (d < 0 || d > maxDistance) continue;
                if (b.Contains(origin) && !keepStartInside) continue;
                hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d - normal * radius, normal = normal });
            }
            return hits.OrderBy(h => h.distance).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int mask) { return Raycast(origin, direction, out hit, maxDistance, mask, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = Cast(origin, direction, 0, maxDistance, mask, q, false);
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, mask); }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = Cast(ray.origin, ray.direction, radius, maxDistance, mask, q, false);
            hit = hits.FirstOrDefault();
            return hits.Count > 0;
        }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int mask)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, mask, QueryTriggerInteraction.UseGlobal, true).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int mask)
        {
            return Colliders(mask, QueryTriggerInteraction.UseGlobal).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
    }
}
