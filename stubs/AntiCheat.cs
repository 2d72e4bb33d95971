// Replacement for the anti-cheat library's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// values that convert to and from their plain types, and prefs kept in a plain text file
// (the path in PREFS_FILE, else obscured-prefs.txt in the user's local data folder) that the
// next run reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Holds the value as given, as the other three types here hold theirs; the library's
        /// obscured types keep their values encrypted in memory.
        /// </summary>
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;
        public static ObscuredInt operator ++(ObscuredInt value) => value.value + 1;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredLong
    {
        readonly long value;
        ObscuredLong(long value) { this.value = value; }
        public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
        public static implicit operator long(ObscuredLong value) => value.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool
    {
        readonly bool value;
        ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredString
    {
        readonly string value;
        ObscuredString(string value) { this.value = value; }
        public static implicit operator ObscuredString(string value) => new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value.value;
        public override string ToString() => value;
    }

    public static class ObscuredPrefs
    {
        static string loadedPath;
        static Dictionary<string, string> values;

        static string FilePath => Environment.GetEnvironmentVariable("PREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "obscured-prefs.txt");

        /// <summary>The saved values, read again whenever PREFS_FILE names another file.</summary>
        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedPath)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                    loadedPath = path;
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var n) ? n : 0;
        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            string path = FilePath;
            var data = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Each key is written in plain text as key, tab, value on one line; the library
            // instead stores its values encrypted in PlayerPrefs.
            File.WriteAllLines(path, data.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
