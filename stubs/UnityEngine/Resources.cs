// Stand-in for UnityEngine.Resources: there are no assets, so a load gives a placeholder prefab or a blank asset (cached per path).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static Object Load(string path, Type systemTypeInstance)
        {
            bool prefab = systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object);
            string key = (prefab ? "" : systemTypeInstance.FullName + ":") + path;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            if (prefab)
            {
                asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true, true, false);
                if (EngineHost.prefabs.TryGetValue(path, out Action<GameObject> build)) build((GameObject)asset);
            }
            else if ((asset = Blank(systemTypeInstance)) != null)
                asset.name = path;
            return loaded[key] = asset;
        }

        // a blank asset of that type, or null when it cannot be made
        internal static Object Blank(Type type)
        {
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            try { return Activator.CreateInstance(type, true) as Object; }
            catch (MissingMethodException) { return null; }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        internal static void Clear() => loaded.Clear();
    }
}
