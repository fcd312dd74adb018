// Stand-in for the Unity engine's (UnityEngine) value types, components and services that the scripts call.
// Nothing is drawn or played: a renderer is a flag, an audio source remembers whether it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Prints only x and y, each with at most two decimals, unlike Unity's Vector3, which
        /// prints all three components.
        /// </summary>
        public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Identity here is the all-zero default struct, unlike Unity, whose identity has w equal
        /// to 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public class ScriptableObject : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component { }

    public class Collision { }

    /// <summary>A box collider; only x and y count.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
                return null;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Saved ints, kept in a file so that progress outlives the program (PLAYERPREFS names it).</summary>
    public static class PlayerPrefs
    {
        private static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        private static Dictionary<string, int> values;

        public static string path { get { return file; } set { file = value; values = null; } }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('=')))
                            values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt writes the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or quitting.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
    }

    /// <summary>Reads Resources/NAME.json in the output into the ScriptableObject class that its "class" names.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            string className;
            using (JsonDocument doc = JsonDocument.Parse(json)) className = doc.RootElement.GetProperty("class").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
            Object asset = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
            asset.name = path;
            return asset;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.LoadLevelAtEndOfFrame(name); }
        public static void Quit() { Engine.quit = true; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed step of 1/64 second, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1 / 64f; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
