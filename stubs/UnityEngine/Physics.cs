// Stand-in for the Unity engine (not Unity itself): box colliders, trigger messages, raycasts and box
// casts by layer. No rigidbody dynamics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent, if any.</summary>
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    /// <summary>Layers are named as the project names them; a new name gets the next free layer.</summary>
    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        static List<(BoxCollider2D, BoxCollider2D)> touching = new List<(BoxCollider2D, BoxCollider2D)>();

        static IEnumerable<BoxCollider2D> Colliders(int layerMask) =>
            Engine.Live().SelectMany(g => g.components).OfType<BoxCollider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            BoxCast(origin, Vector2.zero, 0, direction, distance, layerMask);

        /// <summary>The nearest enabled collider in the mask that the box meets on its way; a cast that starts inside one hits it at once.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider2D c in Colliders(layerMask))
            {
                Vector2 half = (c.size + size) / 2, min = c.center - half, max = c.center + half;
                float enter = 0, exit = distance;
                for (int i = 0; i < 2; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) exit = -1;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                    enter = Mathf.Max(enter, Mathf.Min(a, b));
                    exit = Mathf.Min(exit, Mathf.Max(a, b));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        /// <summary>
        /// Sends OnTriggerEnter2D and OnTriggerExit2D to both objects when two colliders start or stop
        /// overlapping, one a trigger and not both on the same (or no) Rigidbody2D. A collider that is
        /// disabled or destroyed stops overlapping.
        /// </summary>
        internal static void SendTriggers()
        {
            var cs = Colliders(~0).ToList();
            var now = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    BoxCollider2D a = cs[i], b = cs[j];
                    Vector2 d = a.center - b.center, reach = (a.size + b.size) / 2;
                    if ((a.isTrigger || b.isTrigger) && a.body != b.body && Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y)
                        now.Add((a, b));
                }
            foreach (var (a, b) in touching.Except(now).ToList()) Message("OnTriggerExit2D", a, b);
            foreach (var (a, b) in now.Except(touching).ToList()) Message("OnTriggerEnter2D", a, b);
            touching = now;
        }

        static void Message(string method, Collider2D a, Collider2D b)
        {
            if (!a.gameObject.destroyed && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(method, b);
            if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(method, a);
        }
    }
}
