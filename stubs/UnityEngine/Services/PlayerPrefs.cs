// Stand-in for the Unity engine's PlayerPrefs: int and string values kept in PlayerPrefs.json under
// Application.persistentDataPath; read at first use (or when that folder changes) and by Reload(),
// written by Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                // A change of persistentDataPath drops unsaved values and reads the new folder's
                // file; Unity's prefs do not depend on that folder.
                if (values == null || loadedFrom != FilePath)
                {
                    Reload();
                }
                return values;
            }
        }

        // Forgets unsaved changes and reads the file again.
        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            loadedFrom = FilePath;
            if (!File.Exists(loadedFrom))
            {
                return;
            }
            var saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom));
            foreach (var pair in saved)
            {
                if (pair.Value.ValueKind == JsonValueKind.Number)
                {
                    // Whole Int32 numbers only: a fractional one makes GetInt32 throw, and Unity's
                    // GetFloat and SetFloat have no counterpart here.
                    values[pair.Key] = pair.Value.GetInt32();
                }
                else if (pair.Value.ValueKind == JsonValueKind.String)
                {
                    values[pair.Key] = pair.Value.GetString();
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            var current = Values;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(current, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
