// A plain stand-in for the Unity engine (no Unity runs here): saved settings in one text file of key=value lines, and JSON.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue) => values.GetValueOrDefault(key, defaultValue);

        public static void SetString(string key, string value) {
            values[key] = value;
        }

        public static void Save() {
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class JsonUtility {
        /// <summary>
        /// Unlike Unity's JsonUtility, which ignores properties, System.Text.Json here also writes
        /// public properties.
        /// </summary>
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
