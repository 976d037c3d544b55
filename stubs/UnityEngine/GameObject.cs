// Stand-in for UnityEngine.GameObject: activity, components (added lazily on placeholder objects), Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal const int NoRoot = 0, SceneRoot = 1, KeptRoot = 2;

        internal readonly List<Component> components = new List<Component>();
        // placeholder: stands for scene or prefab data that does not exist here (see EngineHost.FillFields)
        internal readonly bool placeholder;
        internal int rootKind;
        internal bool m_Active = true;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false, true) { }

        internal GameObject(string name, bool placeholder, bool rect, bool inScene)
        {
            this.name = name;
            this.placeholder = placeholder;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            if (inScene)
            {
                rootKind = SceneRoot;
                EngineHost.sceneRoots.Add(this);
            }
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted, whereas Unity throws when a tag is set that the project does not
        /// define.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_Active) return false;
                return true;
            }
        }

        // part of the running game (the scene or DontDestroyOnLoad), not a prefab
        internal bool InWorld
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.gameObject.rootKind != NoRoot && !t.gameObject.destroyed;
            }
        }

        internal bool Live => !destroyed && activeInHierarchy && InWorld;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool wasLive = Live;
            m_Active = value;
            EngineHost.LiveChanged(this, wasLive);
        }

        public Component AddComponent(Type componentType) => Add(componentType);

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (placeholder) EngineHost.FillFields(c);
            if (c is MonoBehaviour mb && !EngineHost.building && Live) EngineHost.Awake(mb);
            return c;
        }

        internal IEnumerable<Component> AllComponents()
        {
            yield return m_Transform;
            foreach (Component c in components.ToArray()) yield return c;
        }

        internal Component Find(Type type)
        {
            if (type.IsInstanceOfType(m_Transform)) return m_Transform;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        static bool Addable(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t);

        public T GetComponent<T>()
        {
            Component c = Find(typeof(T));
            // On a placeholder object a missing component is created and returned, whereas Unity's
            // GetComponent never adds one and gives null.
            if (c == null && placeholder && Addable(typeof(T)) && Concrete(typeof(T)) is Type type) c = Add(type);
            return c is T t ? t : default;
        }

        // what a prefab holds for an abstract type: its subclass named after the prefab (Beelzebub: BeelzebubControl), else the first
        Type Concrete(Type type)
        {
            if (!type.IsAbstract) return type;
            string prefab = name.Replace("(Clone)", "");
            var subclasses = new List<Type>(Array.FindAll(type.Assembly.GetTypes(), t => !t.IsAbstract && type.IsAssignableFrom(t)));
            subclasses.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            return subclasses.Find(t => t.Name.StartsWith(prefab)) ?? (subclasses.Count > 0 ? subclasses[0] : null);
        }

        public T GetComponentInChildren<T>()
        {
            Component c = FindInChildren(typeof(T));
            if (c == null && placeholder && Addable(typeof(T)) && Concrete(typeof(T)) is Type type) c = Add(type);
            return c is T t ? t : default;
        }

        // every T of the object and its active children (nothing is added)
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in AllComponents())
                if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in m_Transform.children.ToArray()) child.gameObject.CollectInChildren(found);
        }

        Component FindInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = Find(type);
            for (int i = 0; c == null && i < m_Transform.children.Count; i++)
                c = m_Transform.children[i].gameObject.FindInChildren(type);
            return c;
        }

        // active objects only, as in Unity
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.Objects(true))
                if (go.name == name) return go;
            return null;
        }
    }
}
