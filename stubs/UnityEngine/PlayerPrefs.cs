// Stand-in for UnityEngine.PlayerPrefs: keys and values kept in PlayerPrefs.txt in
// Application.persistentDataPath (one "kind key=value" a line), read at first use, written on each Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, (char kind, string value)> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, (char kind, string value)> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, (char, string)>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (line.Length > 2 && eq > 2) prefs[line.Substring(2, eq - 2)] = (line[0], line.Substring(eq + 1));
                    }
                return prefs;
            }
        }

        static void Set(string key, char kind, string value)
        {
            Prefs[key] = (kind, value);
            // Unity keeps changes in memory until PlayerPrefs.Save is called or the application
            // quits, but here each Set rewrites the whole file at once.
            File.WriteAllLines(FilePath, prefs.Select(p => p.Value.kind + " " + p.Key + "=" + p.Value.value));
        }
        static string Get(string key, char kind)
        {
            return Prefs.TryGetValue(key, out var v) && v.kind == kind ? v.value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }

        /// <summary>
        /// This has no public counterpart in Unity. It drops the cached table, so the next read
        /// loads the file again.
        /// </summary>
        internal static void Forget() { prefs = null; }
    }
}
