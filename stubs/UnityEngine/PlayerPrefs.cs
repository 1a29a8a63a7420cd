// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): int, float and string
// values by key, kept in memory; Save writes them as JSON to PlayerPrefs.json under
// Application.persistentDataPath, and the first use reads that file back. Host.Reset drops the
// in-memory values (unsaved changes are lost, as when the app quits), so the next use reads the
// file again. As in Unity, a value read as another type than it was set gives the default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static PlayerPrefs() { Host.Resetting += () => s_Store = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_Options) : null; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                    s_Store = s_Store ?? new Store();
                }
                return s_Store;
            }
        }

        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }

        /// <summary>Clears every value and deletes the saved file, so a cleared store stays cleared.</summary>
        public static void DeleteAll()
        {
            s_Store = new Store();
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_Options)); }
    }
}
