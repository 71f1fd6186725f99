// Stands in for the Unity engine's PlayerPrefs: keys and values kept in the file
// PlayerPrefs.txt under Application.persistentDataPath (one "type key=value" line each, escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int space = line.IndexOf(' ');
                            int eq = line.IndexOf('=');
                            if (space < 0 || eq < space)
                            {
                                continue;
                            }
                            string type = line.Substring(0, space);
                            string key = Uri.UnescapeDataString(line.Substring(space + 1, eq - space - 1));
                            string value = Uri.UnescapeDataString(line.Substring(eq + 1));
                            if (type == "i")
                            {
                                _values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            }
                            else if (type == "f")
                            {
                                _values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                _values[key] = value;
                            }
                        }
                    }
                }
                return _values;
            }
        }

        /// <summary>
        /// Each Set, DeleteKey and DeleteAll rewrites the whole file at once, unlike Unity, which
        /// writes preferences to disk on Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add(type + " " + Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(value));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
