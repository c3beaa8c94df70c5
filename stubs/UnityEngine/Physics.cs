// Stand-in for the Unity engine: 2D physics as data. Bodies keep the velocity they are given and
// contacts are not computed: the host delivers them. Raycasts test the bounds of enabled colliders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        bool kinematic;

        public Vector2 velocity;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        /// <summary>Switching to kinematic stops the body.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set
            {
                if (value && !kinematic) velocity = Vector2.zero;
                kinematic = value;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Bounds(transform.position, new Vector3(d, d, 0));
            }
        }
    }

    /// <summary>A contact as the host reports it to one side: the other side's collider.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest point where the ray enters the bounds of an enabled collider on a masked layer.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~4)
        {
            var best = new RaycastHit2D();
            float bestT = distance;
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in EngineLoop.AllObjects().Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled))
            {
                Bounds b = c.bounds;
                float tMin = 0, tMax = float.PositiveInfinity;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Slab(origin.y, dir.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
                if (tMin <= bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { point = origin + dir * tMin, collider = c };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }
    }
}
