// Stand-in for the Unity engine's physics (Collider, BoxCollider, SphereCollider, MeshCollider,
// Rigidbody, Collision, Physics.Raycast): boxes and spheres, ray casts, rigidbodies moved each
// fixed step and trigger/collision messages, with no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    /// <summary>
    /// Unity's Bounds is built from a center and extents and offers size, Contains, Encapsulate and
    /// Intersects; this stub holds only the two corner fields, set directly by the colliders.
    /// </summary>
    public struct Bounds
    {
        public Vector3 min, max;
    }

    public abstract class Collider : Component
    {
        bool m_enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>Local box of the collider (before the transform), for boxes and meshes.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

        public virtual Bounds bounds
        {
            get
            {
                Vector3 c, s;
                LocalBox(out c, out s);
                var b = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + Vector3.Scale(s / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    b.min = new Vector3(Math.Min(b.min.x, w.x), Math.Min(b.min.y, w.y), Math.Min(b.min.z, w.z));
                    b.max = new Vector3(Math.Max(b.max.x, w.x), Math.Max(b.max.y, w.y), Math.Max(b.max.z, w.z));
                }
                return b;
            }
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            Bounds b = bounds;
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }

        /// <summary>Ray against the collider's local box; a ray starting inside does not hit.</summary>
        internal virtual bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 c, s;
            LocalBox(out c, out s);
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 far = transform.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 d = far - o;
            Vector3 min = c - s / 2, max = c + s / 2;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0) return false;
            Vector3 local = o + d * tmin;
            Vector3 n = Vector3.zero;
            n[axis] = -Math.Sign(d[axis]);
            hit.point = ray.origin + ray.direction * tmin;
            hit.distance = tmin;
            hit.normal = transform.TransformDirection(n).normalized;
            hit.collider = this;
            hit.textureCoord = new Vector2((local.x - min.x) / s.x, (local.y - min.y) / s.y);
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            var sphere = this as SphereCollider;
            var otherSphere = other as SphereCollider;
            if (sphere != null && otherSphere != null)
                return Vector3.Distance(sphere.WorldCenter, otherSphere.WorldCenter) <= sphere.WorldRadius + otherSphere.WorldRadius;
            if (sphere != null) return Vector3.Distance(other.ClosestPoint(sphere.WorldCenter), sphere.WorldCenter) <= sphere.WorldRadius;
            if (otherSphere != null) return other.Overlaps(this);
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
    }

    /// <summary>Treated as its object's unit box.</summary>
    public class MeshCollider : Collider { }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        public override Bounds bounds
        {
            get { return new Bounds { min = WorldCenter - Vector3.one * WorldRadius, max = WorldCenter + Vector3.one * WorldRadius }; }
        }

        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius;
            if (oc.sqrMagnitude <= r * r) return false;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0) return false;
            hit.point = ray.origin + ray.direction * t;
            hit.distance = t;
            hit.normal = (hit.point - WorldCenter).normalized;
            hit.collider = this;
            return true;
        }
    }

    public class Collision
    {
        internal Collision(Collider collider, Vector3 relativeVelocity) { this.collider = collider; this.relativeVelocity = relativeVelocity; }

        public readonly Collider collider;
        public readonly Vector3 relativeVelocity;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        /// <summary>
        /// Unity's Collision also carries contact points and the impulse; this stub gives only the
        /// other collider, its object, transform and rigidbody, and the relative velocity.
        /// </summary>
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Interpolation and collision detection mode are stored, but nothing in this stub reads
        /// them; in Unity they change how the body's pose is smoothed and how fast bodies are
        /// swept.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        Vector3 m_force;
        Vector3? m_movePosition;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_force += force / mass; break;
                case ForceMode.Acceleration: m_force += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void MovePosition(Vector3 position) { m_movePosition = position; }

        internal void Integrate(float dt)
        {
            if (m_movePosition.HasValue)
            {
                transform.position = m_movePosition.Value;
                m_movePosition = null;
            }
            if (isKinematic)
            {
                m_force = Vector3.zero;
                return;
            }
            if (useGravity) velocity += Physics.gravity * dt;
            velocity += m_force * dt;
            m_force = Vector3.zero;
            velocity *= Math.Max(0, 1 - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
            transform.position += velocity * dt;
            if (!freezeRotation && (constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<Tuple<Collider, Collider>> s_contacts = new HashSet<Tuple<Collider, Collider>>();

        internal static void ResetContacts() { s_contacts.Clear(); }

        static List<Collider> Colliders()
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_components.OfType<Collider>()).Where(c => c.enabled && !c.m_destroyed).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (c.Cast(ray, out h) && h.distance <= maxDistance && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        /// <summary>One fixed step: rigidbodies move, then contacts send their messages.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
                foreach (Rigidbody rb in go.m_components.OfType<Rigidbody>().ToArray()) rb.Integrate(dt);

            List<Collider> all = Colliders();
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Unity sends collision messages for a non-trigger pair only when at least one
                    // side has a non-kinematic rigidbody; this stub accepts any attached
                    // rigidbody, so two kinematic bodies also get OnCollision messages.
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    if (a.Overlaps(b)) now.Add(Tuple.Create(a, b));
                }
            }
            foreach (var pair in now)
                Contact(pair, s_contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in s_contacts.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1 && pair.Item2) Contact(pair, "Exit");
            s_contacts = now;
        }

        static void Contact(Tuple<Collider, Collider> pair, string phase)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
            }
            else
            {
                Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
                Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
                Send(a, "OnCollision" + phase, new Collision(b, vb - va));
                Send(b, "OnCollision" + phase, new Collision(a, va - vb));
            }
        }

        /// <summary>To the collider's object and, where a parent's rigidbody holds the collider,
        /// to the rigidbody's object too.</summary>
        static void Send(Collider to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            Rigidbody body = to.attachedRigidbody;
            var receivers = to.gameObject.m_components.OfType<MonoBehaviour>().ToList();
            if (body != null && body.gameObject != to.gameObject) receivers.AddRange(body.gameObject.m_components.OfType<MonoBehaviour>());
            foreach (MonoBehaviour mb in receivers)
                if (mb.m_awoken && !mb.m_destroyed) Engine.Send(mb, message, arg);
        }
    }
}
