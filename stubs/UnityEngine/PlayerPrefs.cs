// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this one has no float values, no DeleteAll and no GetString with
    /// a default.
    /// </summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // read again when the data folder changes
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path == loadedFrom) return values;
                loadedFrom = path;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        internal static void Forget() => loadedFrom = null;
    }
}
