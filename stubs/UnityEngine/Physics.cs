// A stand-in for the Unity engine: plain sphere-only physics.
// Bodies fall and take forces, land on solid colliders that have no rigidbody and stop there;
// overlaps send trigger and collision messages; queries cast rays and spheres against spheres.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A set of layers: bit n stands for layer n.</summary>
    public struct LayerMask
    {
        public int value { get; set; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true, m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        /// <summary>The point of this collider nearest to position (position itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position) => position;
    }

    /// <summary>The one shape of the stand-in.</summary>
    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        public Vector3 center { get => m_Center; set => m_Center = value; }
        public float radius { get => m_Radius; set => m_Radius = value; }

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter;
            Vector3 d = position - c;
            float r = WorldRadius;
            return d.magnitude <= r ? position : c + d.normalized * r;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_UseGravity = true, m_IsKinematic;
        public float mass { get => m_Mass; set => m_Mass = value; }
        public Vector3 velocity { get; set; }
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }

        internal Vector3 force;

        /// <summary>A force in newtons, applied over the next physics step (a = F / m).</summary>
        public void AddForce(Vector3 force) => this.force += force;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        /// <summary>Points from the other object toward the one receiving the message.</summary>
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        /// <summary>The other object.</summary>
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        const int AllLayers = ~0;
        const float Gravity = -9.81f;
        const float Touch = 1e-5f; // spheres this close count as touching

        // Overlapping collider pairs of the last step; the value is true for a trigger pair.
        static Dictionary<(Collider, Collider), bool> lastPairs = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        // ---- queries ----

        /// <summary>Nearest collider along the ray; colliders holding the ray's origin are not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
            => Nearest(Sweep(ray, 0f, maxDistance, layerMask, false), out hitInfo);

        /// <summary>Nearest collider the moving sphere meets; colliders it starts in are not hit.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
            => Nearest(Sweep(ray, radius, maxDistance, layerMask, false), out hitInfo);

        /// <summary>Every collider the moving sphere meets, nearest first; those it starts in come
        /// first with distance 0, the normal against the cast, the point nearest the start.</summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers)
            => Sweep(ray, radius, maxDistance, layerMask, true).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (SphereCollider c in LiveColliders())
                if (InMask(c, layerMask) && (c.WorldCenter - position).magnitude <= c.WorldRadius + radius)
                    found.Add(c);
            return found.ToArray();
        }

        /// <summary>Every collider along the ray, nearest first (for the EventSystem's raycasts).</summary>
        internal static RaycastHit[] RaycastAllInternal(Ray ray, float maxDistance)
            => Sweep(ray, 0f, maxDistance, AllLayers, false).ToArray();

        // ---- the fixed step ----

        /// <summary>One fixed step: move the bodies, stop them on static solids, send the messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic && body.gameObject.activeInHierarchy)
                {
                    Vector3 a = body.force * (1f / Math.Max(body.mass, 1e-7f));
                    if (body.useGravity) a += new Vector3(0f, Gravity, 0f);
                    body.velocity += a * dt;
                    body.transform.position += body.velocity * dt;
                }
                body.force = Vector3.zero;
            }

            List<SphereCollider> live = LiveColliders();
            var pairs = new Dictionary<(Collider, Collider), bool>(new PairComparer());
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    SphereCollider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = BodyOf(a), rb = BodyOf(b);
                    if (ra != null && ReferenceEquals(ra, rb)) continue; // parts of one body
                    if (Depth(a, b) < -Touch) continue;
                    pairs[(a, b)] = a.isTrigger || b.isTrigger;
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        if (Moving(ra) && rb == null) PushOut(ra, a, b);
                        else if (Moving(rb) && ra == null) PushOut(rb, b, a);
                    }
                }

            var previous = lastPairs;
            lastPairs = pairs;
            foreach (var old in previous)
                if (!pairs.TryGetValue(old.Key, out bool kind) || kind != old.Value)
                    if (old.Value) SendTriggers("OnTriggerExit", old.Key.Item1, old.Key.Item2);
            foreach (var now in pairs)
                if (!previous.TryGetValue(now.Key, out bool kind) || kind != now.Value)
                {
                    if (now.Value) SendTriggers("OnTriggerEnter", now.Key.Item1, now.Key.Item2);
                    else SendCollisions((SphereCollider)now.Key.Item1, (SphereCollider)now.Key.Item2);
                }
        }

        /// <summary>Host side: forget the overlaps of the last step (between tests).</summary>
        internal static void ResetState() => lastPairs.Clear();

        // ---- helpers ----

        static List<SphereCollider> LiveColliders()
        {
            var live = new List<SphereCollider>();
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
                if (Alive(c) && c.enabled && c.gameObject.activeInHierarchy) live.Add(c);
            return live;
        }

        static bool Alive(Component c) => c != null && c.gameObject != null;

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        /// <summary>The rigidbody on the collider's own object or its nearest parent, if any.</summary>
        static Rigidbody BodyOf(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        static bool Moving(Rigidbody body) => body != null && !body.isKinematic;

        /// <summary>How far the two spheres overlap (negative: the gap between them).</summary>
        static float Depth(SphereCollider a, SphereCollider b)
            => a.WorldRadius + b.WorldRadius - (a.WorldCenter - b.WorldCenter).magnitude;

        /// <summary>Unit vector from b's centre toward a's (straight up when they coincide).</summary>
        static Vector3 Away(SphereCollider a, SphereCollider b)
        {
            Vector3 d = a.WorldCenter - b.WorldCenter;
            return d.magnitude > 1e-6f ? d.normalized : Vector3.up;
        }

        /// <summary>Moves the body so its collider just touches the static one, and stops it.</summary>
        static void PushOut(Rigidbody body, SphereCollider mine, SphereCollider wall)
        {
            float depth = Depth(mine, wall);
            if (depth > 0f) body.transform.position += Away(mine, wall) * depth;
            body.velocity = Vector3.zero;
        }

        static void SendTriggers(string message, Collider a, Collider b)
        {
            Deliver(a, message, b);
            Deliver(b, message, a);
        }

        static void SendCollisions(SphereCollider a, SphereCollider b)
        {
            // The contact lies on the centre line, halfway between the two surfaces.
            Vector3 n = Away(a, b);
            Vector3 point = b.WorldCenter + n * (b.WorldRadius - Depth(a, b) * 0.5f);
            Deliver(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point, normal = n } } });
            Deliver(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
        }

        static void Deliver(Collider target, string message, object argument)
        {
            if (Alive(target) && target.gameObject.activeInHierarchy)
                EngineHost.Send(target.gameObject, message, argument);
        }

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        /// <summary>A sphere of the given radius (0: a ray) moving along the ray, against every live
        /// collider in the mask: the hits sorted nearest first.</summary>
        static List<RaycastHit> Sweep(Ray ray, float radius, float maxDistance, int layerMask, bool withStartOverlaps)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = ray.direction;
            if (dir.magnitude < 1e-9f) return hits;
            dir = dir.normalized;
            foreach (SphereCollider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                Vector3 centre = c.WorldCenter;
                float r = c.WorldRadius, reach = r + radius;
                Vector3 m = ray.origin - centre;
                float b = Vector3.Dot(m, dir), outside = Vector3.Dot(m, m) - reach * reach;
                if (outside <= 0f)
                {
                    if (withStartOverlaps)
                        hits.Add(new RaycastHit { point = c.ClosestPoint(ray.origin), normal = -dir, distance = 0f, collider = c });
                    continue;
                }
                float disc = b * b - outside;
                if (b > 0f || disc < 0f) continue; // heading away, or passing by
                float t = -b - (float)Math.Sqrt(disc);
                if (t > maxDistance) continue;
                Vector3 normal = (ray.origin + dir * t - centre).normalized;
                hits.Add(new RaycastHit { point = centre + normal * r, normal = normal, distance = t, collider = c });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        /// <summary>Pairs by reference, in either order (Object's own equality treats destroyed objects as null).</summary>
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
                => (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2))
                || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));

            public int GetHashCode((Collider, Collider) p)
                => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
