// Stand-in for Unity's physics: box colliders aligned to the world axes, rigidbodies moved each
// fixed step, trigger and collision messages when they start to overlap, and raycasts. There is
// no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Collider collider;
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This stub always gives the hit collider's own transform, unlike Unity, where
        /// RaycastHit.transform gives the attached Rigidbody's transform when the collider has one.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        // Moves the rigidbodies, then sends the enter messages of the pairs that began to overlap.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Rigidbody> bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 move = rb.velocity * dt;
                // Only the three position bits act; the stub never rotates a body, so
                // FreezeRotation changes nothing here, unlike Unity, where it stops physics
                // rotation.
                for (int axis = 0; axis < 3; axis++)
                    if (((int)rb.constraints & (2 << axis)) != 0) move[axis] = 0;
                rb.transform.position += move;
            }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody rb in bodies)
                foreach (Collider a in rb.gameObject.components.OfType<Collider>().Where(c => c.enabled))
                    foreach (Collider b in all)
                    {
                        if (b.gameObject == a.gameObject || !Overlap(a.bounds, b.bounds)) continue;
                        (Collider, Collider) pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                        if (now.Add(pair) && !touching.Contains(pair)) Enter(a, b);
                    }
            // Pairs that stop overlapping are dropped with no message in this stub; Unity sends
            // OnTriggerExit or OnCollisionExit for them, and Stay messages while they overlap.
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        static void Enter(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.Deliver("OnTriggerEnter", b);
                b.gameObject.Deliver("OnTriggerEnter", a);
                return;
            }
            Bounds ba = a.bounds, bb = b.bounds;
            int axis = 0;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float depth = Math.Min(ba.max[i], bb.max[i]) - Math.Max(ba.min[i], bb.min[i]);
                if (depth < least) { least = depth; axis = i; }
            }
            // The normal is the face of b that a came through; the point lies on that face.
            Vector3 normal = Vector3.zero, point = Vector3.zero;
            float side = ba.center[axis] >= bb.center[axis] ? 1 : -1;
            normal[axis] = side;
            for (int i = 0; i < 3; i++) point[i] = Mathf.Clamp(ba.center[i], bb.min[i], bb.max[i]);
            point[axis] = bb.center[axis] + side * bb.size[axis] / 2;
            a.gameObject.Deliver("OnCollisionEnter", Hit(b, point, normal));
            b.gameObject.Deliver("OnCollisionEnter", Hit(a, point, -normal));
        }

        /// <summary>
        /// Each collision here carries exactly one contact point, whereas Unity can report several
        /// for one collision.
        /// </summary>
        static Collision Hit(Collider other, Vector3 point, Vector3 normal) => new Collision
        {
            collider = other,
            contacts = new[] { new ContactPoint { point = point, normal = normal, otherCollider = other } }
        };

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);

        // The nearest box hit within maxDistance; boxes that hold the origin are skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            direction = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float enter = 0, exit = float.MaxValue;
                int face = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-8f)
                    {
                        if (origin[i] < b.min[i] || origin[i] > b.max[i]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) { enter = t1; face = i; }
                    exit = Math.Min(exit, t2);
                }
                if (face < 0 || enter > exit || enter > hitInfo.distance) continue;
                Vector3 normal = Vector3.zero;
                normal[face] = direction[face] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + direction * enter, normal = normal, distance = enter, collider = c };
                found = true;
            }
            return found;
        }
    }
}
