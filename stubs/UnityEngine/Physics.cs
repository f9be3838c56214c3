// Stand-in for the Unity engine's physics: no engine, no gravity, no spin. Bodies move by their
// velocity; colliders are axis-aligned boxes; rays, sphere overlaps and collision-enter messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step folds each body's queued force and impulse into its velocity and moves it. It then
    /// compares box pairs with the previous step's set of touching pairs, so each overlap sends
    /// OnCollisionEnter only when it begins. Raycast and OverlapSphere read the same live boxes.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public Vector3 centerOfMass;
        public bool isKinematic;
        [NonSerialized] internal Vector3 force, impulse;

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) impulse = impulse + f;
            else force = force + f;
        }

        /// <summary>
        /// Unity also turns the body by the torque of a force applied off its centre; here the
        /// position is ignored.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode) { AddForce(f, mode); }

        /// <summary>Pushes away from the position, weaker with distance, nothing past the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            AddForce(away.normalized * (explosionForce * (1 - distance / explosionRadius)));
        }
    }

    public class PhysicMaterial
    {
        public float staticFriction, staticFriction2, dynamicFriction, dynamicFriction2;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        [NonSerialized] PhysicMaterial _material;

        public PhysicMaterial material { get { return _material ??= new PhysicMaterial(); } set { _material = value; } }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        /// <summary>World box as centre and half size; false for a collider with no box.</summary>
        internal virtual bool Box(out Vector3 center, out Vector3 extents)
        {
            center = extents = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Unity tests the rotated box itself; here a rotated box becomes the axis-aligned box
        /// around it. A unit cube turned 45 degrees about y gives x and z extents of about 0.707,
        /// not 0.5.
        /// </summary>
        internal override bool Box(out Vector3 worldCenter, out Vector3 extents)
        {
            worldCenter = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
            extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                  Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                  Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return true;
        }
    }

    /// <summary>Takes part only through its ray down: grounded when it hits a collider in reach.</summary>
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;

        /// <summary>
        /// Unlike Unity, whose WheelCollider simulates suspension and tyre forces, this one adds no
        /// force and, having no box, is never hit by rays or collided with.
        /// </summary>
        public bool isGrounded
        {
            get { RaycastHit hit; return Physics.Raycast(transform.position, -transform.up, out hit, suspensionDistance + radius); }
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Live()
        {
            return Engine.components.OfType<Collider>().Where(c => c.Alive && c.go.activeInHierarchy && !c.go.isAsset);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>The nearest box along the ray; a box that holds the start is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Live())
            {
                Vector3 center, ext;
                if (!c.Box(out center, out ext)) continue;
                float near = 0, far = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Get(origin, i), dir = Get(d, i), lo = Get(center, i) - Get(ext, i), hi = Get(center, i) + Get(ext, i);
                    if (o <= lo || o >= hi) inside = false;
                    if (Math.Abs(dir) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || inside || near > best) continue;
                best = near;
                found = true;
                Rigidbody rb = c.attachedRigidbody;
                hitInfo = new RaycastHit { collider = c, distance = near, point = origin + d * near,
                                           transform = rb is not null ? rb.transform : c.transform };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live().Where(c =>
            {
                Vector3 center, ext;
                if (!c.Box(out center, out ext)) return false;
                Vector3 gap = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    Set(ref gap, i, Math.Max(0, Math.Abs(Get(position, i) - Get(center, i)) - Get(ext, i)));
                return gap.magnitude <= radius;
            }).ToArray();
        }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        static void Set(ref Vector3 v, int i, float f)
        {
            if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
        }

        internal static void Reset() { touching.Clear(); }

        /// <summary>Moves the bodies, then sends OnCollisionEnter for pairs that begin to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (var rb in Engine.components.OfType<Rigidbody>().Where(r => r.Alive && !r.go.isAsset).ToList())
            {
                bool moves = rb.go.activeInHierarchy && !rb.isKinematic;
                if (!rb.go.activeInHierarchy) rb.velocity = Vector3.zero;
                if (moves)
                {
                    rb.velocity = rb.velocity + rb.force * (dt / rb.mass) + rb.impulse / rb.mass;
                    rb.transform.position = rb.transform.position + rb.velocity * dt;
                }
                rb.force = rb.impulse = Vector3.zero;
            }

            var boxes = new List<(Collider c, Vector3 center, Vector3 ext, Rigidbody rb, Transform root)>();
            foreach (var c in Live())
            {
                Vector3 center, ext;
                if (!c.isTrigger && c.Box(out center, out ext)) boxes.Add((c, center, ext, c.attachedRigidbody, c.transform.root));
            }
            var now = new HashSet<(Collider, Collider)>();
            var began = new List<(int, int)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    // Unity lets separate rigidbodies under one root collide, and sends no message
                    // for a kinematic body against a static collider. Here any shared root skips
                    // the pair, and a rigidbody of any kind on either side counts.
                    if (a.root == b.root || (a.rb is null && b.rb is null)) continue;
                    if (Math.Abs(a.center.x - b.center.x) >= a.ext.x + b.ext.x || Math.Abs(a.center.y - b.center.y) >= a.ext.y + b.ext.y
                        || Math.Abs(a.center.z - b.center.z) >= a.ext.z + b.ext.z) continue;
                    now.Add((a.c, b.c));
                    if (!touching.Contains((a.c, b.c))) began.Add((i, j));
                }
            touching = now;
            foreach (var (i, j) in began)
            {
                var a = boxes[i];
                var b = boxes[j];
                Vector3 point = Vector3.zero;
                for (int k = 0; k < 3; k++)
                    Set(ref point, k, (Math.Max(Get(a.center, k) - Get(a.ext, k), Get(b.center, k) - Get(b.ext, k))
                                     + Math.Min(Get(a.center, k) + Get(a.ext, k), Get(b.center, k) + Get(b.ext, k))) * 0.5f);
                Vector3 va = a.rb is null ? Vector3.zero : a.rb.velocity, vb = b.rb is null ? Vector3.zero : b.rb.velocity;
                Send(a.c, a.rb, b.c, b.rb, point, va - vb);
                Send(b.c, b.rb, a.c, a.rb, point, vb - va);
            }
        }

        static void Send(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, Vector3 point, Vector3 relative)
        {
            GameObject receiver = selfBody is not null ? selfBody.go : self.go;
            if (!receiver || !receiver.activeInHierarchy) return;
            var collision = new Collision
            {
                transform = otherBody is not null ? otherBody.transform : other.transform,
                contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } },
                relativeVelocity = relative
            };
            receiver.SendMessage("OnCollisionEnter", collision);
        }
    }
}
