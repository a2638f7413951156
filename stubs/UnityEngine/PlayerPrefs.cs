// Stand-in for the game engine's PlayerPrefs: ints, floats and strings by key, kept in the file
// PlayerPrefs.json under Application.persistentDataPath. Save writes the file; a new run (and
// EngineHost.Reset) reads it back. Asking for a key of another type gives the default, as in the engine.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private sealed class Entry
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        private static Dictionary<string, Entry> values;

        private static Dictionary<string, Entry> Values
        {
            get
            {
                if (values == null)
                {
                    Reload();
                }
                return values;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = new Entry { Type = "int", Value = value.ToString(CultureInfo.InvariantCulture) };
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out Entry e) && e.Type == "int"
                ? int.Parse(e.Value, CultureInfo.InvariantCulture)
                : 0;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = new Entry { Type = "float", Value = value.ToString("R", CultureInfo.InvariantCulture) };
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out Entry e) && e.Type == "float"
                ? float.Parse(e.Value, CultureInfo.InvariantCulture)
                : 0f;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>Writes every key to the file.</summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Forgets unsaved changes and reads the file again (from the current persistentDataPath).</summary>
        internal static void Reload()
        {
            values = new Dictionary<string, Entry>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                Dictionary<string, Entry> read = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path));
                if (read != null)
                {
                    values = read;
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("PlayerPrefs: can't read " + path + ": " + e.Message);
            }
        }
    }
}
