// Stands in for UnityEngine.PlayerPrefs: integer keys kept in a text file (PLAYERPREFS, else playerprefs.txt),
// read at first use and written at each set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedPath;

        static Dictionary<string, int> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
            if (values == null || path != loadedPath)
            {
                loadedPath = path;
                values = new Dictionary<string, int>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('=');
                        if (parts.Length == 2 && int.TryParse(parts[1], out int value)) values[parts[0].Trim()] = value;
                    }
                }
            }
            return values;
        }

        static void Save()
        {
            File.WriteAllLines(loadedPath, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key)
        {
            return Values().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            // Rewrites the whole file at each set, unlike Unity, which holds changes in memory
            // until PlayerPrefs.Save or the application quits.
            Save();
        }
    }
}
