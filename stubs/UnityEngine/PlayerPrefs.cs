// Stand-in for Unity's PlayerPrefs (UnityEngine): ints, floats and strings kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Stored
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Dictionary<string, object> s_Values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath), s_Options);
            foreach (var kv in stored.Ints) s_Values[kv.Key] = kv.Value;
            foreach (var kv in stored.Floats) s_Values[kv.Key] = kv.Value;
            foreach (var kv in stored.Strings) s_Values[kv.Key] = kv.Value;
        }

        static void Save()
        {
            var stored = new Stored();
            foreach (var kv in s_Values)
            {
                if (kv.Value is int i) stored.Ints[kv.Key] = i;
                else if (kv.Value is float f) stored.Floats[kv.Key] = f;
                else stored.Strings[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored, s_Options));
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Each set, and each DeleteAll, rewrites the whole file at once; Unity keeps changes in
        /// memory and writes them on quit or on PlayerPrefs.Save.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }
    }
}
