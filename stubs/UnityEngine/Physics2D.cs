// Stand-in for the Unity engine's 2D physics (not Unity): axis-aligned box colliders, Rigidbody2D
// velocity without gravity, OverlapCircle, and the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>Every collider here is a box of size (scaled by the object) around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Min { get { return (Vector2)transform.position - Half; } }
        internal Vector2 Max { get { return (Vector2)transform.position + Half; } }
        Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Has an area of its own (size), like the box.</summary>
    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 min = c.Min, max = c.Max;
                float dx = point.x - Mathf.Clamp(point.x, min.x, max.x), dy = point.y - Mathf.Clamp(point.y, min.y, max.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);

            var now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> all = Colliders();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rb = b.GetComponentInParent<Rigidbody2D>();
                    if (a.gameObject == b.gameObject || (ra == null && rb == null) || ra == rb) continue;
                    Vector2 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
                    if (amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p) && !contacts.Contains((p.Item2, p.Item1))).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter2D", b);
                    Tell(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            // Only triggers get an exit message here; Unity also sends OnCollisionExit2D, and it
            // sends the Stay messages each frame, which never come here.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerExit2D", b);
                    Tell(b, "OnTriggerExit2D", a);
                }
            contacts = now;
        }

        static void Tell(Collider2D to, string method, object arg)
        {
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.enabled && !m.destroyed && to.gameObject.activeInHierarchy) Engine.Send(m, method, arg);
        }
    }
}
