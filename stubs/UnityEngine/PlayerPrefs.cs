// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in memory, read lazily from
// playerprefs.txt under Application.persistentDataPath and written there on Save(). When that
// folder changes, the next access reads the new folder's file (unsaved changes are dropped).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every pref in one in-memory dictionary that is read from a tab-separated text file
    /// under Application.persistentDataPath and read again whenever that path changes, whereas
    /// Unity keeps prefs in a platform-specific store such as the Windows registry or a macOS
    /// plist.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.txt";

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    values.Clear();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] f = line.Split('\t');
                            if (f.Length == 3)
                            {
                                values[Unescape(f[0])] = Parse(f[1], Unescape(f[2]));
                            }
                        }
                    }
                }
                return values;
            }
        }

        static object Parse(string type, string text)
        {
            if (type == "i")
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == "f")
            {
                return float.Parse(text, CultureInfo.InvariantCulture);
            }
            return text;
        }

        // One line per key: key TAB type (i, f or s) TAB value, with \ TAB CR LF escaped.
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // A key stored with another type reads as the default, as in Unity.
        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        // Written at once: clearing data must not come back with the next load.
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
