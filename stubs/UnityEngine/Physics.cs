// Stand-in for the engine's physics: colliders with world bounds, rigidbodies, trigger and collision messages, overlap and line queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r;
                return null;
            }
        }
        /// <summary>
        /// Any pair is tested by world-axis-aligned bounds, so a turned box overlaps more widely
        /// than in Unity, which tests the actual shapes.
        /// </summary>
        internal virtual bool Overlaps(Collider other) => bounds.Intersects(other.bounds);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box turned and scaled with its object, as an axis-aligned box in world space.</summary>
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.Scale(size, transform.lossyScale) / 2;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                var extents = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.TransformPoint(center), extents * 2);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * WorldRadius * 2);

        internal override bool Overlaps(Collider other) => other is SphereCollider s
            ? Vector3.Distance(WorldCenter, s.WorldCenter) <= WorldRadius + s.WorldRadius
            : Vector3.Distance(other.bounds.ClosestPoint(WorldCenter), WorldCenter) <= WorldRadius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        /// <summary>A force over one fixed step.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }

        /// <summary>Pushes away from the explosion, weaker with distance, none beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = transform.position - from;
            float distance = Vector3.Distance(transform.position, explosionPosition);
            // With a radius of zero, a body away from the point gets no force here, whereas Unity
            // then applies the full force at any distance.
            if (distance > explosionRadius) return;
            Vector3 direction = d == Vector3.zero ? Vector3.up : d.normalized;
            AddForce(direction * explosionForce * (1 - distance / explosionRadius));
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Loop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>One fixed step: move the rigidbodies, then send the trigger and collision messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody r in Loop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (r.isKinematic) continue;
                // Gravity is fixed here, while Unity takes it from the adjustable Physics.gravity;
                // bodies only move, nothing pushes colliders apart, and OnCollisionStay and
                // OnCollisionExit are never sent as Unity sends them.
                if (r.useGravity) r.velocity += new Vector3(0, -9.81f, 0) * dt;
                r.transform.position += r.velocity * dt;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.attachedRigidbody is Rigidbody shared && shared == b.attachedRigidbody) || !a.Overlaps(b)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger messages are sent here even when neither collider has a rigidbody,
                    // while Unity sends them only when at least one of the two has one.
                    if (!trigger && !Moving(a) && !Moving(b)) continue;
                    now.Add((a, b));
                    bool entered = !contacts.Contains((a, b));
                    if (trigger) Send(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay", x => x);
                    else if (entered) Send(a, b, "OnCollisionEnter", x => new Collision { collider = x });
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                if (a && b && (a.isTrigger || b.isTrigger) && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Send(a, b, "OnTriggerExit", x => x);
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Moving(Collider c) => c.attachedRigidbody is Rigidbody r && !r.isKinematic;

        /// <summary>Each side hears of the other, on the collider's object and on its rigidbody's object.</summary>
        static void Send(Collider a, Collider b, string message, Func<Collider, object> about)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (GameObject go in new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Where(g => g).Distinct())
                    if (go.activeInHierarchy && self)
                        foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                            if (m.enabled && Loop.Method(m.GetType(), message, 1) != null) Loop.Call(m, message, about(other));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();

        /// <summary>The nearest collider that the segment enters; one it starts inside is not hit.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 d = end - start;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(start)) continue;
                float enter = 0, exit = 1;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float s = start[axis], dir = d[axis], lo = b.min[axis], hi = b.max[axis];
                    if (Math.Abs(dir) < 1e-7f) miss = s < lo || s > hi;
                    else
                    {
                        float t1 = (lo - s) / dir, t2 = (hi - s) / dir;
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        exit = Math.Min(exit, Math.Max(t1, t2));
                        miss = enter > exit;
                    }
                }
                if (miss || enter >= best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c, point = start + d * enter };
            }
            return hitInfo.collider != null;
        }
    }
}
