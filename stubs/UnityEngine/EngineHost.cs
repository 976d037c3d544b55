// The host-facing part of the engine stand-in (no Unity equivalent): the scene and prefab tables, the player loop, messages, placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<string, (Type manager, string[] extraRoots)> scenes = new Dictionary<string, (Type, string[])>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, int> arrays = new Dictionary<string, int>();
        internal static readonly List<GameObject> sceneRoots = new List<GameObject>();
        internal static readonly List<GameObject> ddolRoots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingScene;
        internal static string activeScene = "";
        internal static int frame;
        internal static bool building;

        public static bool QuitRequested { get; internal set; }

        public static event Action<string> SceneLoaded;

        // the roots of the active scene, then the DontDestroyOnLoad ones
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (GameObject go in sceneRoots.ToArray()) yield return go;
                foreach (GameObject go in ddolRoots.ToArray()) yield return go;
            }
        }

        // the components of an object, its Transform first (nothing is added)
        public static IEnumerable<Component> Components(GameObject go) => go.AllComponents();

        // a scene: roots "UI" (Canvas), "Main Camera" (Camera), the extra roots, and one root named after the manager class holding it
        public static void RegisterScene(string sceneName, Type managerType, params string[] extraRoots) =>
            scenes[sceneName] = (managerType, extraRoots);

        // what the prefab at that path holds besides placeholders (tags, colliders...): built on it when Resources.Load makes it
        public static void RegisterPrefab(string path, Action<GameObject> build) => prefabs[path] = build;

        // how many entries a scene's or prefab's array holds where the code counts them (other arrays get 10)
        public static void RegisterArray(string className, string field, int length) => arrays[className + "." + field] = length;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.step); i > 0; i--) Frame();
        }

        /// <summary>
        /// One frame runs FixedUpdate at most once, and not at all while timeScale is 0, before
        /// Update; Unity can run FixedUpdate several times or none in a frame depending on elapsed
        /// time, and it also sends LateUpdate, which this loop does not.
        /// </summary>
        public static void Frame()
        {
            frame++;
            if (pendingScene != null) LoadPending();
            StartPass();
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
                Triggers.Step();
                StartPass();
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Send(mb, "Update");
            Coroutines.Tick();
            for (int n = 0; pendingDestroy.Count > 0 && n < 100; n++)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            // Both clocks move by the fixed step rather than by wall time, so every frame counts
            // as the same length however long it really took; Unity's realtime follows the real
            // clock.
            Time.clock += Time.step * Time.timeScale;
            Time.realClock += Time.step;
        }

        // for tests: everything is destroyed (DontDestroyOnLoad objects too); the scene and prefab tables stay
        public static void Reset()
        {
            pendingScene = null;
            foreach (GameObject go in Roots) DestroyNow(go);
            sceneRoots.Clear();
            ddolRoots.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Triggers.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            Time.clock = Time.realClock = 0;
            Time.timeScale = 1f;
            frame = 0;
            activeScene = "";
            QuitRequested = false;
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in sceneRoots.ToArray()) DestroyNow(go);
            sceneRoots.Clear();
            activeScene = name;
            building = true;
            try
            {
                // A loaded scene holds only these generated roots; in Unity its objects come from
                // the saved scene.
                Root("UI", Type.GetType("UnityEngine.Canvas"));
                Root("Main Camera", Type.GetType("UnityEngine.Camera")).tag = "MainCamera";
                if (scenes.TryGetValue(name, out var scene))
                {
                    foreach (string extra in scene.extraRoots) Root(extra, null);
                    if (scene.manager != null) Root(scene.manager.Name, scene.manager);
                }
            }
            finally { building = false; }
            foreach (GameObject go in sceneRoots.ToArray()) AwakeTree(go);
            SceneLoaded?.Invoke(name);
        }

        static GameObject Root(string name, Type component)
        {
            var go = new GameObject(name, true, true, true);
            if (component != null) go.Add(component);
            return go;
        }

        // every object of the running game, depth first (only active ones when asked)
        internal static IEnumerable<GameObject> Objects(bool activeOnly)
        {
            var stack = new Stack<GameObject>();
            List<GameObject> roots = new List<GameObject>(Roots);
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed || (activeOnly && !go.m_Active)) continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects(true))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.m_Enabled && mb.gameObject.Live;

        static void StartPass()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !Runs(mb)) continue;
                Awake(mb);
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        // Awake for the behaviours of an object that has just become part of the running game, or active
        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.Live) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.Live) Awake(mb);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.Live;
            if (live && !wasLive) AwakeTree(go);
            if (wasLive && !live) StopTree(go);
        }

        static void StopTree(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            foreach (Transform child in go.transform.children) StopTree(child.gameObject);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.AllComponents())
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                // Unity also refuses to destroy a Transform, but it logs an error, while here the
                // call is silently ignored.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // a message is a method of that name whatever its access, as Unity finds it
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == args.Length && !m.IsAbstract) { method = m; break; }
                messages[(type, message)] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        // what Unity's console would show; the loop goes on
        internal static void LogException(Exception e) => Console.WriteLine(e);

        internal static void Log(string message) => Console.WriteLine(message);

        static readonly Stack<Component> filling = new Stack<Component>();

        // a component that a placeholder brings gets a blank placeholder in each public field of a Unity object type left null
        // (an array: as many as registered, else 10)
        internal static void FillFields(Component c)
        {
            if (filling.Count >= 6) return;
            filling.Push(c);
            try
            {
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.IsInitOnly) continue;
                    Type t = f.FieldType;
                    if (t.IsArray && t.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(t.GetElementType()))
                    {
                        var array = (Array)f.GetValue(c) ?? Array.CreateInstance(t.GetElementType(), arrays.TryGetValue(c.GetType().Name + "." + f.Name, out int length) ? length : 10);
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) == null) array.SetValue(Blank(t.GetElementType(), f.Name + i, c), i);
                        f.SetValue(c, array);
                    }
                    else if (typeof(Object).IsAssignableFrom(t) && (Object)f.GetValue(c) == null)
                        f.SetValue(c, Blank(t, f.Name, c));
                }
            }
            finally { filling.Pop(); }
        }

        static Object Blank(Type type, string name, Component owner)
        {
            bool component = typeof(Component).IsAssignableFrom(type);
            if (type == typeof(GameObject) || type == typeof(Object) || component)
            {
                // a back reference to a component being filled points at it rather than at a new one
                if (component)
                    foreach (Component c in filling)
                        if (type.IsInstanceOfType(c)) return c;
                if (type.IsAbstract) return null;
                var go = new GameObject(name, true, true, false);
                go.transform.Attach(owner.transform);
                if (!component) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
                return go.Add(type);
            }
            Object asset = Resources.Blank(type);
            if (asset != null) asset.name = name;
            return asset;
        }
    }
}
