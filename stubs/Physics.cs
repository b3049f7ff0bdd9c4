// Stand-in for Unity's physics, kept plain: every collider is an axis-aligned box around its
// transform, raycasts and overlaps test those boxes, and bodies only record the forces they get.
// Nothing falls or bounces; contact messages are sent by Host.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual Vector3 HalfSize => Vector3.zero;
        internal virtual Vector3 Offset => Vector3.zero;
        internal Vector3 Min => transform.position + Offset - HalfSize;
        internal Vector3 Max => transform.position + Offset + HalfSize;

        internal static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        // Distance along the ray to the box, or -1 when it misses.
        internal static float Cast(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float near = 0f, far = float.PositiveInfinity;
            return Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far)
                && Slab(o.z, d.z, min.z, max.z, ref near, ref far) ? near : -1f;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
        {
            if (d == 0) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
        internal override Vector3 Offset => center;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// Unlike Unity's capsule, this one is tested as a box of radius by height by radius,
        /// always upright along y, so queries also hit its corners.
        /// </summary>
        internal override Vector3 HalfSize => new Vector3(radius, height / 2, radius);
    }

    public class Collider2D : Behaviour { }

    // A box on the x,y plane.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Unity leaves a kinematic body unmoved by forces and applies Force and Acceleration
            // at the next physics step; this stub ignores isKinematic and changes velocity at
            // once, taking the step as 0.02 s, so a Force of 50 on mass 2 adds 0.5.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= 0.02f;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
            velocity += force;
        }

        /// <summary>
        /// The position is ignored here; Unity also adds the torque that an off-centre force gives.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            if (away.magnitude <= radius) AddForce(away.normalized * force * (1 - away.magnitude / radius));
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics
    {
        internal struct Box
        {
            public Collider collider;
            public Vector3 min, max;
            public Rigidbody body;
        }

        static Box[] boxes;

        internal static void Moved() => boxes = null;

        // As in Unity, queries see where the colliders were when the frame began or the world last changed.
        internal static Box[] Boxes() => boxes ?? (boxes = Host.Live<Collider>().Select(c => new Box { collider = c, min = c.Min, max = c.Max, body = c.attachedRigidbody }).ToArray());

        // The nearest box along the ray, skipping boxes that hold its start; triggers count.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            foreach (Box b in Boxes())
            {
                if (Collider.Inside(origin, b.min, b.max) || !b.collider) continue;
                float d = Collider.Cast(origin, dir, b.min, b.max);
                if (d >= 0 && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = b.collider, distance = d, point = origin + dir * d };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Boxes().Where(b =>
            {
                var nearest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
                return b.collider && Vector3.Distance(nearest, position) <= radius;
            }).Select(b => b.collider).ToArray();
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            float best = float.PositiveInfinity;
            Vector3 start = origin, dir = ((Vector3)direction).normalized;
            foreach (BoxCollider2D c in Host.Live<BoxCollider2D>())
            {
                Vector3 half = new Vector3(c.size.x / 2, c.size.y / 2, float.PositiveInfinity), p = c.transform.position;
                // By default Unity's 2D raycast reports a collider that holds the origin; this
                // stub skips it.
                if (Collider.Inside(start, p - half, p + half)) continue;
                float d = Collider.Cast(start, dir, p - half, p + half);
                if (d >= 0 && d < best)
                {
                    best = d;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
