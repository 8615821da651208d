// Stand-in for the Unity engine, not the engine: plain physics with no forces. Colliders are
// axis-aligned boxes around their object's position; rotation is ignored.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position + center - size * 0.5f;

        internal Vector3 max => transform.position + center + size * 0.5f;

        internal bool Overlaps(Collider other)
        {
            Vector3 low = min, high = max, otherLow = other.min, otherHigh = other.max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (low[axis] >= otherHigh[axis] || otherLow[axis] >= high[axis])
                {
                    return false;
                }
            }
            return true;
        }

        internal bool Holds(Vector3 point)
        {
            Vector3 low = min, high = max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (point[axis] < low[axis] || point[axis] > high[axis])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>How far along the ray the box is entered, or null when it is missed.</summary>
        internal float? Entry(Vector3 origin, Vector3 direction)
        {
            float near = 0, far = float.PositiveInfinity;
            Vector3 low = min, high = max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0)
                {
                    if (origin[axis] < low[axis] || origin[axis] > high[axis])
                    {
                        return null;
                    }
                    continue;
                }
                float a = (low[axis] - origin[axis]) / direction[axis], b = (high[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
                if (near > far)
                {
                    return null;
                }
            }
            return near;
        }
    }

    /// <summary>Moves its object by velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active box the ray enters, passing over boxes that hold its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var unit = direction * (1 / direction.magnitude);
            float nearest = maxDistance;
            foreach (var collider in Engine.Active<Collider>())
            {
                if (!collider.Holds(origin) && collider.Entry(origin, unit) is float distance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
    }

    public class Camera : Component
    {
        /// <summary>The active object tagged MainCamera that has a Camera.</summary>
        public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

        /// <summary>A top view: the ray falls straight down onto field point (x, y).</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, 100, position.y), new Vector3(0, -1, 0));
    }
}
