// Stand-in for Unity's physics (Ray, RaycastHit, Physics.Raycast, 3D colliders, 2D collision types): plain, not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.Unit;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        // Every layer but 2 (Ignore Raycast).
        internal const int DefaultRaycastLayers = ~(1 << 2);

        // Tests the ray against the world-space box around every enabled collider on an active scene object (not assets);
        // the nearest hit wins. A ray that starts inside a box does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            Collider.all.RemoveAll(c => c == null);
            foreach (Collider c in Collider.all.ToArray())
            {
                GameObject go = c.gameObject;
                if (!c.enabled || go == null || !go.m_inScene || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                c.WorldBounds(out Vector3 min, out Vector3 max);
                if (HitBox(ray, min, max, out float t) && t <= maxDistance)
                {
                    maxDistance = t;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
                    found = true;
                }
            }
            return found;
        }

        static bool HitBox(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        t = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            t = near;
            return near >= 0 && near <= far;
        }

        // A local point taken to world space through every transform up the parent chain.
        internal static Vector3 ToWorld(Transform t, Vector3 p)
        {
            for (; t != null; t = t.parent)
            {
                p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
            }
            return p;
        }
    }

    public abstract class Collider : Component
    {
        // Every collider ever made (AddComponent, Instantiate, views); destroyed ones drop out at the next raycast.
        internal static readonly List<Collider> all = new List<Collider>();

        public bool enabled = true;

        protected Collider()
        {
            all.Add(this);
        }

        // The box in the collider's own space, as centre and half size.
        internal abstract void LocalBox(out Vector3 center, out Vector3 extents);

        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 e);
            min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = Physics.ToWorld(transform, c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 extents)
        {
            c = center;
            extents = size * 0.5f;
        }
    }

    // Upright capsule (along local Y), bounded by its box.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void LocalBox(out Vector3 c, out Vector3 extents)
        {
            c = center;
            extents = new Vector3(radius, System.Math.Max(height * 0.5f, radius), radius);
        }
    }

    // 2D physics is not simulated: a test or view sends OnCollision*/OnTrigger* 2D messages through SendMessage.
    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
