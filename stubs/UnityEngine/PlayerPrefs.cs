// Engine stand-in: PlayerPrefs kept in a plain text file (key=value a line) named by the environment
// variable PLAYERPREFS (default playerprefs.txt in the current folder), read at first use, written by Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p != "" ? p : "playerprefs.txt";

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }

        public static IEnumerable<KeyValuePair<string, int>> All => Values.OrderBy(p => p.Key, StringComparer.Ordinal);
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(FilePath, All.Select(p => p.Key + "=" + p.Value));
    }
}
