// Stand-in for the Unity engine: saved prefs, the log, maths, random numbers and vectors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in a plain text file in the working directory, a line a key: "int coins = 100" or
    /// "string control = true".
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        int space = line.IndexOf(' '), equals = line.IndexOf(" = ");
                        string value = line.Substring(equals + 3);
                        prefs[line.Substring(space + 1, equals - space - 1)] = line.StartsWith("int ") ? int.Parse(value) : value;
                    }
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllText(path, Dump());

        // The lines Save writes, sorted by key.
        public static string Dump() => string.Concat(Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => (p.Value is int ? "int " : "string ") + p.Key + " = " + p.Value + "\n"));
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, mixed in with the host's replies; Unity's Debug.Log writes to
        /// the editor console or player log instead.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        // min is checked first, so a max below min gives min.
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public class HideInInspector : Attribute { }
}
