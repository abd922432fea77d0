// Engine stand-in: Unity's physics, plain - a Rigidbody moves its object each frame, colliders are
// spheres; objects that start to overlap get OnTriggerEnter / OnCollisionEnter; Raycast hits spheres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        bool kinematic;
        public float mass = 1;
        public bool useGravity = true;
        public Vector3 velocity;
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }

        // Одна физическая итерация силы: force / mass * 0.02.
        public void AddForce(Vector3 force)
        {
            // Unlike Unity, where a force is applied during the next physics step using
            // Time.fixedDeltaTime, the velocity changes at once here by the fixed factor 0.02.
            if (!kinematic) velocity += force / mass * 0.02f;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        internal static void Clear() => touching.Clear();

        static List<SphereCollider> Active() => Engine.objects
            .Where(o => o.inScene && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<SphereCollider>())
            .Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>
        /// Unlike Unity, which moves bodies in fixed steps of Time.fixedDeltaTime and pushes solid
        /// colliders apart, this moves each body once by Time.deltaTime and lets colliders pass
        /// through each other. It sends only the Enter messages, never Stay or Exit.
        /// </summary>
        internal static void Step()
        {
            List<SphereCollider> colliders = Active();
            var before = colliders.ToDictionary(c => c, c => c.transform.position);
            foreach (GameObject o in Engine.objects.Where(o => o.inScene && o.activeInHierarchy).ToList())
                foreach (Rigidbody rb in o.components.OfType<Rigidbody>())
                    if (!rb.isKinematic && !rb.destroyed)
                    {
                        if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
                        rb.transform.position += rb.velocity * Time.deltaTime;
                    }
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            var enter = new List<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    // Сближение за кадр: отрезок относительного движения против суммы радиусов.
                    Vector3 p0 = before[a] - before[b], p1 = a.transform.position - b.transform.position;
                    if (SegmentDistance(p0, p1) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) enter.Add((a, b));
                }
            touching = now;
            foreach ((SphereCollider a, SphereCollider b) in enter)
            {
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    // Unity's Collision also carries contacts and relative velocity; here only
                    // collider is set.
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }

        static float SegmentDistance(Vector3 p0, Vector3 p1)
        {
            Vector3 d = p1 - p0;
            float len = d.sqrMagnitude;
            float t = len < 1e-9f ? 0 : Math.Clamp(-Vector3.Dot(p0, d) / len, 0f, 1f);
            return (p0 + d * t).magnitude;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (SphereCollider c in Active())
            {
                Vector3 oc = origin - c.transform.position;
                if (oc.magnitude <= c.radius) continue;
                float bq = Vector3.Dot(oc, dir), disc = bq * bq - (oc.sqrMagnitude - c.radius * c.radius);
                if (disc < 0) continue;
                float t = -bq - (float)Math.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }
    }
}
