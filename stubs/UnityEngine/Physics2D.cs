// Stand-in for Unity's 2D physics (Unity engine, not available here): box colliders and the
// trigger messages. Each frame every overlapping pair of enabled colliders on active objects, one
// of them a trigger, sends OnTriggerEnter2D/Stay2D/Exit2D to the scripts of both objects.
// Rigidbody2D, Collider and Rigidbody are types only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var centre = transform.position + Vector3.Scale(s, offset);
                // This stub ignores rotation, unlike Unity, whose bounds enclose the rotated box.
                return new Bounds(centre, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Rigidbody2D : Component { }
    public class Collider : Component { }
    public class Rigidbody : Component { }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D() { Host.Resetting += () => s_Touching.Clear(); }

        internal static void Simulate()
        {
            var list = new List<(Collider2D c, Bounds b)>();
            foreach (var comp in Host.s_Components)
            {
                var c = comp as Collider2D;
                if (c != null && c.isActiveAndEnabled)
                    list.Add((c, c.bounds));
            }
            list.Sort((a, b) => a.b.min.x.CompareTo(b.b.min.x));
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count && list[j].b.min.x <= list[i].b.max.x; j++)
                {
                    var a = list[i].c;
                    var b = list[j].c;
                    // This stub needs no Rigidbody2D; in Unity a trigger message needs one on at
                    // least one collider of the pair.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && list[i].b.Intersects(list[j].b))
                        now.Add(a.m_Id < b.m_Id ? (a, b) : (b, a));
                }
            foreach (var pair in now)
                Send(pair, s_Touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in s_Touching.Where(p => !now.Contains(p)).ToArray())
                if (pair.Item1 != null && pair.Item2 != null)
                    Send(pair, "OnTriggerExit2D");
            s_Touching = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            if (to == null || other == null)
                return;
            foreach (var mb in to.gameObject.GetComponents<MonoBehaviour>())
                Host.Call(mb, message, other);
        }
    }
}
