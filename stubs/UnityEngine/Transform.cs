// Stand-in for UnityEngine.Transform, RectTransform and Rect: the hierarchy and plain positions (rotation is kept, not composed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Transform parent => m_Parent;
        public int childCount => children.Count;
        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        /// <summary>
        /// Unlike Unity's lossyScale, which is public, this one is internal, and it multiplies the
        /// scales axis by axis without regard to rotation.
        /// </summary>
        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            // The parent's rotation is left out, so a child of a rotated parent gets the world
            // position it would have under an unrotated one, whereas Unity rotates the local
            // offset by the parent's rotation.
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        // a placeholder answers GetChild(i) with blank children up to i; a real object throws, as in Unity
        public Transform GetChild(int index)
        {
            if (gameObject.placeholder)
                while (children.Count <= index)
                    new GameObject("Child" + children.Count, true, true, false).transform.Attach(this);
            return children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) return;
            bool wasLive = gameObject.Live;
            Vector3 world = position, scale = lossyScale;
            Detach();
            if (p != null)
                Attach(p);
            else
            {
                gameObject.rootKind = GameObject.SceneRoot;
                EngineHost.sceneRoots.Add(gameObject);
            }
            // Only position and scale are kept for the new parent, and the local rotation stays as
            // it was, whereas Unity also keeps the world rotation.
            if (worldPositionStays)
            {
                position = world;
                m_LocalScale = m_Parent == null ? scale : Divide(scale, m_Parent.lossyScale);
            }
            EngineHost.LiveChanged(gameObject, wasLive);
        }

        internal void Attach(Transform p)
        {
            m_Parent = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            else if (gameObject.rootKind == GameObject.SceneRoot) EngineHost.sceneRoots.Remove(gameObject);
            else if (gameObject.rootKind == GameObject.KeptRoot) EngineHost.ddolRoots.Remove(gameObject);
            m_Parent = null;
            gameObject.rootKind = GameObject.NoRoot;
        }

        // the parent's children, or the roots of the scene the object is in
        IList Siblings => m_Parent != null ? m_Parent.children : gameObject.rootKind == GameObject.KeptRoot ? EngineHost.ddolRoots : EngineHost.sceneRoots;
        object Self => m_Parent != null ? this : gameObject;

        public void SetAsFirstSibling()
        {
            if (!Siblings.Contains(Self)) return;
            Siblings.Remove(Self);
            Siblings.Insert(0, Self);
        }

        public void SetAsLastSibling()
        {
            if (!Siblings.Contains(Self)) return;
            Siblings.Remove(Self);
            Siblings.Add(Self);
        }

        internal virtual void CopyFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalRotation = t.m_LocalRotation;
            m_LocalScale = t.m_LocalScale;
        }
    }

    // anchors are a point (anchorMin), so the rect's size is sizeDelta
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(m_SizeDelta.x * m_Pivot.x, m_SizeDelta.y * m_Pivot.y);
            set
            {
                Vector2 d = value - offsetMin;
                m_SizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1f - m_Pivot.x), d.y * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(m_SizeDelta.x * (1f - m_Pivot.x), m_SizeDelta.y * (1f - m_Pivot.y));
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                anchoredPosition += new Vector2(d.x * m_Pivot.x, d.y * m_Pivot.y);
            }
        }

        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_SizeDelta = r.m_SizeDelta;
                m_Pivot = r.m_Pivot;
            }
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
}
