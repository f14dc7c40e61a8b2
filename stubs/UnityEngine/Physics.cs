// Stands in for the Unity engine: bodies, axis-aligned box colliders and the ray query.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum ForceMode
    {
        VelocityChange
    }

    /// <summary>
    /// A 2D body of mass 1 that its velocity moves each fixed step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        internal Vector2 force;

        public void AddForce(Vector2 amount, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                // Adds the impulse straight to velocity and ignores mass, unlike Unity, which
                // divides the impulse by mass.
                velocity += amount;
            }
            else
            {
                force += amount;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 amount, ForceMode mode)
        {
            velocity += amount;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Size { get { return Vector2.zero; } }

        Vector2 Min { get { return (Vector2)transform.position - Size / 2; } }
        Vector2 Max { get { return (Vector2)transform.position + Size / 2; } }

        /// <summary>
        /// The point of the collider nearest to position, or position itself when it lies inside.
        /// </summary>
        public Vector2 ClosestPoint(Vector2 position)
        {
            return new Vector2(Math.Clamp(position.x, Min.x, Max.x), Math.Clamp(position.y, Min.y, Max.y));
        }

        internal bool Overlaps(Collider2D other)
        {
            return Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y;
        }

        internal Vector2 OverlapCentre(Collider2D other)
        {
            Vector2 low = new Vector2(Math.Max(Min.x, other.Min.x), Math.Max(Min.y, other.Min.y));
            Vector2 high = new Vector2(Math.Min(Max.x, other.Max.x), Math.Min(Max.y, other.Max.y));
            return (low + high) / 2;
        }

        /// <summary>
        /// How far along the ray the box is entered, 0 when the origin lies inside, or -1 for a
        /// miss.
        /// </summary>
        internal float RayDistance(Vector2 origin, Vector2 direction)
        {
            float near = 0, far = float.MaxValue;
            float[] start = { origin.x, origin.y }, step = { direction.x, direction.y };
            float[] low = { Min.x, Min.y }, high = { Max.x, Max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(step[axis]) < 1e-6f)
                {
                    if (start[axis] < low[axis] || start[axis] > high[axis])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (low[axis] - start[axis]) / step[axis], t2 = (high[axis] - start[axis]) / step[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }

        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest collider along the ray within distance whose layer is in layerMask.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // RayDistance measures in lengths of direction, which is not normalised, so a
            // direction of length 2 doubles the reach of distance, unlike Unity, which takes
            // distance in world units.
            Collider2D nearest = Engine.Colliders()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (collider: c, at: c.RayDistance(origin, direction)))
                .Where(hit => hit.at >= 0 && hit.at <= distance)
                .OrderBy(hit => hit.at)
                .Select(hit => hit.collider)
                .FirstOrDefault();
            return new RaycastHit2D { collider = nearest };
        }
    }
}
