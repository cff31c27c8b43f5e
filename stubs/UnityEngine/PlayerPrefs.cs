// Stand-in for Unity's PlayerPrefs (engine stand-in): typed values kept in one file under
// Application.persistentDataPath, written through on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds all prefs in one lazily loaded dictionary guarded by s_Lock and rewrites the whole
    /// file after each change, whereas Unity keeps prefs in a platform-specific store.
    /// </summary>
    public sealed class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // Called by EngineHost.Reset: the next access reads the file of the (new) data folder.
        internal static void Forget()
        {
            lock (s_Lock) s_Values = null;
        }

        // One line a key: type letter, key and value, tab-separated, with \, tab and newline escaped.
        static Dictionary<string, object> Values()
        {
            if (s_Values != null) return s_Values;
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return s_Values;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: s_Values[key] = value; break;
                }
            }
            return s_Values;
        }

        static void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> p in s_Values)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string value = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values()[key] = value;
                Write();
            }
        }

        // A key of another type answers the default, as Unity's.
        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                return Values().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (s_Lock) return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values().Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values().Clear();
                Write();
            }
        }

        /// <summary>
        /// Empty because each set, delete or clear already writes the file, whereas in Unity this
        /// is the call that writes pending changes to disk.
        /// </summary>
        public static void Save() { }
    }
}
