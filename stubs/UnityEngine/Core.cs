// Stand-in for the engine's static services: Time, Input, Debug, Application, PlayerPrefs, Screen,
// Cursor, JsonUtility and Resources. The host (StandIn.Engine) advances time and sets the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        static float now, frameDelta = 0.02f;
        internal static bool inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => now;
        public static float deltaTime => inFixedStep ? fixedDeltaTime * timeScale : frameDelta * timeScale;

        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime in this stub, so time and deltaTime move in
        /// fixed steps, unlike Unity, where deltaTime is the measured length of the last frame.
        /// </summary>
        internal static void Advance()
        {
            frameDelta = fixedDeltaTime;
            frameCount++;
            now += frameDelta * timeScale;
        }

        internal static void Reset()
        {
            now = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, E, I, K, L, M, N, O, P, Escape, Return, Backspace, Home, End, PageUp, PageDown, LeftAlt, Mouse0 }

    /// <summary>The input of the current frame, as the host set it for this frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> next = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

        internal static string typed = "";
        static string typedNow = "";

        /// <summary>The characters typed in this frame.</summary>
        public static string inputString => typedNow;

        internal static void Roll()
        {
            before = now;
            now = new HashSet<string>(next);
            typedNow = typed;
            typed = "";
        }

        static string Key(KeyCode k) => k >= KeyCode.Alpha1 && k <= KeyCode.Alpha5 ? "key:" + (k - KeyCode.Alpha1 + 1) : "key:" + k.ToString().ToLowerInvariant();
        static string Key(string name) => "key:" + name.ToLowerInvariant();

        public static bool anyKey => now.Count > 0;
        public static bool GetKey(KeyCode k) => now.Contains(Key(k));
        public static bool GetKeyDown(KeyCode k) => now.Contains(Key(k)) && !before.Contains(Key(k));
        public static bool GetKeyDown(string name) => now.Contains(Key(name)) && !before.Contains(Key(name));
        public static bool GetKeyUp(KeyCode k) => !now.Contains(Key(k)) && before.Contains(Key(k));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => now.Contains(name);
        public static bool GetButtonDown(string name) => now.Contains(name) && !before.Contains(name);
        public static bool GetButtonUp(string name) => !now.Contains(name) && before.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Returns the same value as GetAxis, unlike Unity, where GetAxis smooths keyboard input
        /// over time and only GetAxisRaw gives the unsmoothed value.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        internal static string Name(KeyCode k) => Key(k);
        internal static void Clear()
        {
            next.Clear();
            axes.Clear();
            now.Clear();
            before.Clear();
        }
    }

    public static class Debug
    {
        internal static Action<string> sink = s => { };
        internal static readonly List<Exception> exceptions = new List<Exception>();

        public static void Log(object message) { sink(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { sink("Warning: " + message); }
        public static void LogError(object message) { sink("Error: " + message); }
        public static void LogException(Exception e)
        {
            exceptions.Add(e);
            sink("Exception: " + e);
        }
        /// <summary>
        /// The draw calls do nothing in this stub, unlike Unity, which shows these lines in the
        /// editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform { LinuxPlayer, LinuxEditor }

    public static class Application
    {
        internal static string dataPath = Path.Combine(Path.GetTempPath(), "standin-data");
        internal static bool editor;
        internal static bool quitRequested;
        /// <summary>The folder exists, as the engine makes it at start-up.</summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } }
        public static bool isEditor => editor;
        /// <summary>
        /// Only the two Linux values exist here, chosen by the editor flag, unlike Unity, which
        /// reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only raises a flag for the host, unlike a Unity player, which closes the application.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    /// <summary>Strings kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (KeyValuePair<string, JsonNode> p in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject())
                            values[p.Key] = (string)p.Value;
                }
                return values;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Each SetString rewrites the whole JSON file at once, unlike Unity, which keeps changes
        /// in memory until Save or quit and stores them in a platform-specific place.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<string, string> p in values) o[p.Key] = p.Value;
            File.WriteAllText(FilePath, o.ToJsonString());
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at a fixed 1920 by 1080 full screen and changes only through SetResolution,
        /// unlike Unity, which reports the real display.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Resources
    {
        /// <summary>No resource folders ship with the scripts, so nothing is found.</summary>
        public static Object Load(string path) => null;
    }

    /// <summary>JSON of the public and [SerializeField] fields, as the engine's serializer keeps them.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));

        public static string ToJson(object obj) => ToNode(obj).ToJsonString();
        /// <summary>Malformed JSON throws ArgumentException, as the engine's parser does.</summary>
        public static T FromJson<T>(string json)
        {
            JsonNode n;
            try { n = JsonNode.Parse(json); }
            catch (System.Text.Json.JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            return (T)FromNode(n, typeof(T));
        }

        static JsonNode ToNode(object v)
        {
            switch (v)
            {
                // A null string or object field becomes JSON null here, unlike Unity's serializer,
                // which writes an empty string or an object filled with default values.
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case IList list:
                    JsonArray a = new JsonArray();
                    foreach (object e in list) a.Add(ToNode(e));
                    return a;
            }
            if (v.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDouble(v));
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(v.GetType())) o[f.Name] = ToNode(f.GetValue(v));
            return o;
        }

        static object FromNode(JsonNode n, Type t)
        {
            if (n == null) return t == typeof(string) ? "" : null;
            if (t == typeof(string)) return (string)n;
            if (t == typeof(bool)) return (bool)n;
            if (t.IsEnum) return Enum.ToObject(t, (int)(double)n);
            if (t.IsPrimitive) return Convert.ChangeType((double)n, t);
            if (t.IsArray)
            {
                JsonArray ja = n.AsArray();
                Array r = Array.CreateInstance(t.GetElementType(), ja.Count);
                for (int i = 0; i < ja.Count; i++) r.SetValue(FromNode(ja[i], t.GetElementType()), i);
                return r;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (JsonNode e in n.AsArray()) r.Add(FromNode(e, t.GetGenericArguments()[0]));
                return r;
            }
            object obj = Activator.CreateInstance(t, true);
            JsonObject jo = n.AsObject();
            foreach (FieldInfo f in Fields(t))
                if (jo.ContainsKey(f.Name)) f.SetValue(obj, FromNode(jo[f.Name], f.FieldType));
            return obj;
        }
    }
}
