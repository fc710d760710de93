// Part of the Unity engine stand-in: PlayerPrefs kept in a file (PLAYERPREFS_FILE, else a file in the home folder),
// written on every change so a second start of the game sees the save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;   // "i:12", "s:text"
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin-playerprefs.json");
                return p;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                string p = FilePath;
                if (values == null || p != loadedFrom) Load(p);
                return values;
            }
        }

        static void Load(string p)
        {
            loadedFrom = p;
            values = new Dictionary<string, string>();
            if (File.Exists(p))
            {
                string json = File.ReadAllText(p);
                if (json.Trim().Length > 0) values = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            }
        }

        internal static void Reload() { values = null; }

        internal static void Save()
        {
            string p = FilePath;
            if (values == null || p != loadedFrom) return;
            string dir = Path.GetDirectoryName(p);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(p, JsonSerializer.Serialize(values));
        }

        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out string v) && v.Length >= 2 && v[0] == kind ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + (value ?? "")); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, 's');
            return v ?? defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
