// Stand-in for the Unity engine: bodies and box colliders, with no solid collisions and no 3D motion.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float drag { get; set; }

        // Mass 1, the force acting for one fixed step.
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

        internal void Step()
        {
            float dt = Time.fixedDeltaTime;
            transform.position += (Vector3)(velocity * dt);
            velocity = velocity * Math.Max(0, 1 - drag * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    // Its box: the position +- size x |lossyScale| / 2, rotation left out.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // The nearest enabled 2D box that the segment meets; a box that holds the origin is hit at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = default;
            float nearest = distance;
            direction = direction.normalized;
            foreach (Collider2D c in Host.Live<Collider2D>())
            {
                Bounds b = c.bounds;
                if (c.enabled && Enter(origin, direction, b.min, b.max, 2, out float t) && Math.Max(t, 0) <= nearest)
                {
                    nearest = Math.Max(t, 0);
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Where a ray enters the box from lo to hi, tested on its first axes; t is below 0 when the box holds the origin.
        internal static bool Enter(Vector3 origin, Vector3 direction, Vector3 lo, Vector3 hi, int axes, out float t)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < axes; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                        exit = float.NegativeInfinity;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / direction[i], t2 = (hi[i] - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            t = enter;
            return exit >= Math.Max(enter, 0);
        }
    }

    public class Rigidbody : Component
    {
        private Vector3 v, av;
        private bool awake;

        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get => v; set { v = value; awake |= value != Vector3.zero; } }
        public Vector3 angularVelocity { get => av; set { av = value; awake |= value != Vector3.zero; } }

        /// <summary>
        /// Unlike Unity, which changes the body's velocity by the force, this stub ignores the
        /// force and the mode and only marks the body awake; AddTorque does the same for torque.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => awake = true;
        public void AddTorque(Vector3 torque, ForceMode mode) => awake = true;
        public bool IsSleeping() => !awake;

        // An awake body falls asleep at the next step; a free one first comes to rest lying flat.
        internal void Step()
        {
            if (!awake)
                return;
            // Unity lets a body sleep only once its motion stays below a threshold; here one step
            // always ends the wake, and a body with any constraint keeps its velocity and rotation
            // as they are.
            awake = false;
            if (constraints != RigidbodyConstraints.None)
                return;
            Vector3 e = transform.eulerAngles;
            // Unity never rounds a rotation; this stub snaps each Euler angle to the nearest
            // multiple of 90 degrees, so 130 becomes 90.
            transform.eulerAngles = new Vector3(Mathf.Round(e.x / 90) * 90, Mathf.Round(e.y / 90) * 90, Mathf.Round(e.z / 90) * 90);
            v = av = Vector3.zero;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance) { distance = 0; return false; }
    }

    // Its box turns and scales with the transform.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(Corner(0), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(Corner(i));
                return b;
            }
        }

        private Vector3 Corner(int i)
            => transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));

        // A box that holds the origin is passed over, as in Unity.
        internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 s = transform.lossyScale, d = Quaternion.Inverse(transform.rotation) * direction;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            return Physics2D.Enter(transform.InverseTransformPoint(origin) - center, d, size / -2, size / 2, 3, out distance) && distance >= 0;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);

        // The nearest enabled 3D box that the ray hits.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            direction = direction.normalized;
            foreach (Collider c in Host.Live<Collider>())
                if (c.enabled && c.Raycast(origin, direction, out float t) && t <= nearest)
                {
                    nearest = t;
                    hitInfo.collider = c;
                }
            return hitInfo.collider != null;
        }
    }
}
