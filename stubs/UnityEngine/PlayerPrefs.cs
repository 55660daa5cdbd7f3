// Stand-in for Unity's PlayerPrefs: int, float and string values kept in a file under
// Application.persistentDataPath, written on every change, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.txt";

        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFile;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
        }

        // Read from the file on first use, and again when persistentDataPath changes.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (s_Values == null || s_LoadedFile != file) Load(file);
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        // A key of another type reads as the default, as in Unity.
        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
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

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save()
        {
            if (s_Values != null) Write();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // This stub writes every change to the file at once; Unity keeps changes in memory
            // until Save is called or the application quits.
            Write();
        }

        // One line per key: type letter, key and value, escaped and tab separated.
        private static void Load(string file)
        {
            s_Values = new Dictionary<string, object>();
            s_LoadedFile = file;
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string text = Uri.UnescapeDataString(parts[2]);
                switch (parts[0])
                {
                    case "i": s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                    case "s": s_Values[key] = text; break;
                }
            }
        }

        private static void Write()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                builder.Append(type).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedFile));
            File.WriteAllText(s_LoadedFile, builder.ToString(), Encoding.UTF8);
        }

        // Forgets what was read; the file stays, as after a restart.
        internal static void ResetPrefs()
        {
            s_Values = null;
            s_LoadedFile = null;
        }
    }
}
