// Stand-in for UnityEngine.Collider, BoxCollider and Rigidbody, and for the trigger part of Unity's physics step.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // an axis-aligned box: the transform's world position and scale (a plain collider is a unit box)
        internal virtual void Box(out Vector3 center, out Vector3 half)
        {
            // Rotation is ignored, so each collider stays an axis-aligned box, while Unity's
            // colliders turn with their transform.
            center = transform.position;
            half = Vector3.Scale(transform.lossyScale, new Vector3(0.5f, 0.5f, 0.5f));
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center;
        Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 size { get => m_Size; set => m_Size = value; }

        internal override void Box(out Vector3 center, out Vector3 half)
        {
            Vector3 scale = transform.lossyScale;
            center = transform.position + Vector3.Scale(scale, m_Center);
            half = Vector3.Scale(scale, m_Size) * 0.5f;
        }
    }

    /// <summary>
    /// In this stub it only marks a body for trigger checks and nothing moves it, unlike Unity's
    /// simulated rigidbody.
    /// </summary>
    public class Rigidbody : Component { }

    // OnTriggerEnter on the first overlapping step, OnTriggerStay on the next ones, OnTriggerExit when they part
    internal static class Triggers
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (GameObject go in EngineHost.Objects(true))
                foreach (Component c in go.components)
                    if (c is Collider col && col.m_Enabled && !col.destroyed) colliders.Add(col);
            colliders.Sort((a, b) => a.id.CompareTo(b.id));
            var now = new HashSet<(Collider, Collider)>();
            // Any overlapping pair where one side has a body counts as a trigger pair here; Unity
            // needs isTrigger on one of the two and sends collision messages otherwise.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((HasBody(colliders[i]) || HasBody(colliders[j])) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now)
                Send(a, b, before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in before)
                if (!now.Contains((a, b))) Send(a, b, "OnTriggerExit");
        }

        static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.m_Parent)
                if (t.gameObject.Find(typeof(Rigidbody)) != null) return true;
            return false;
        }

        static bool Overlap(Collider a, Collider b)
        {
            a.Box(out Vector3 ca, out Vector3 ha);
            b.Box(out Vector3 cb, out Vector3 hb);
            return Near(ca.x - cb.x, ha.x + hb.x) && Near(ca.y - cb.y, ha.y + hb.y) && Near(ca.z - cb.z, ha.z + hb.z);
        }

        static bool Near(float d, float extent)
        {
            d = System.Math.Abs(d);
            extent = System.Math.Abs(extent);
            return d < extent || (extent == 0f && d == 0f);
        }

        static void Send(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && !a.gameObject.destroyed) EngineHost.Send(mb, message, b);
            foreach (Component c in b.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && !b.gameObject.destroyed) EngineHost.Send(mb, message, a);
        }

        internal static void Clear() => touching.Clear();
    }
}
