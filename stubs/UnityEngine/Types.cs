// Stand-in for the Unity engine: value types, static services (Time, Input, Application,
// Resources, Debug, Random) and the engine components the game touches. Nothing is drawn or played.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        internal Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        internal static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        internal float w;
        public static Quaternion identity { get { Quaternion q = new Quaternion(); q.w = 1; return q; } }
    }

    public struct Color
    {
        internal float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        internal Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 size { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Scene", "UI2", "TK2D", "Animation", "Guide" };
        internal int value;
        public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.value = v; return m; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        internal static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
    }

    /// <summary>Seeded from UNITY_RANDOM_SEED when it is set, so a run can be repeated.</summary>
    public static class Random
    {
        static readonly System.Random rng = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED") != null
            ? new System.Random(int.Parse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED")))
            : new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// NextDouble is below 1, so max itself is never returned, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    /// <summary>The log goes to standard error, so standard output holds only what the player prints.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        internal static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        internal static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.Step; } }
        public static int frameCount { get { return Engine.frame; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
        /// <summary>
        /// Mouse buttons are never reported as pressed in this stub, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.levelName; } }
        public static NetworkReachability internetReachability { get { return Engine.Reachability; } }

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.nextLevel = name; }

        /// <summary>Loads over a few frames; activation waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            op.level = levelName;
            op.Start();
            return op;
        }

        public static void Quit() { Engine.quit = true; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        bool allow = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        public bool allowSceneActivation
        {
            get { return allow; }
            set { allow = value; if (value && level != null && progress >= 0.9f) Activate(); }
        }

        internal void Start() { Engine.RunLoader(this); }

        internal void Activate()
        {
            if (Engine.nextLevelOp == this || isDone) return;
            Engine.nextLevel = level;
            Engine.nextLevelOp = this;
        }
    }

    /// <summary>No network is reached: a request ends at once with an error.</summary>
    public class WWW : YieldInstruction
    {
        public WWW(string url) { }
        public WWW(string url, byte[] postData, Hashtable headers) { }
        public bool isDone { get { return true; } }
        public string error { get { return "no network in the stand-in"; } }
        public string text { get { return ""; } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>
        /// A prefab ("Prefabs/...") is built from the player's prefab table; data is read from
        /// Resources/&lt;path&gt;.csv or .txt; art is a blank placeholder.
        /// </summary>
        public static Object Load(string path)
        {
            if (path.StartsWith("Prefabs/")) return Engine.Prefab(path);
            TextAsset data = Data(path);
            if (data != null) return data;
            // When no CSV or text file exists, a blank Texture named after the path is returned,
            // unlike Unity, which returns null for a path with no asset.
            Texture tex = new Texture();
            tex.name = Path.GetFileName(path);
            return tex;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return Data(path);
            if (systemTypeInstance == typeof(GameObject)) return Engine.Prefab(path);
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject go = Engine.Prefab(path);
                return go.GetComponent(systemTypeInstance);
            }
            // Any other type is created empty here whether or not an asset exists, unlike Unity,
            // which returns null when nothing is found.
            Object o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = Path.GetFileName(path);
            return o;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is finished at once, unlike Unity, where it completes over later
            // frames.
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            op.progress = 1f;
            return op;
        }

        static TextAsset Data(string path)
        {
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(Engine.ResourcesPath, path + ext);
                if (File.Exists(file))
                {
                    TextAsset t = new TextAsset();
                    t.name = Path.GetFileName(path);
                    t.text = File.ReadAllText(file);
                    return t;
                }
            }
            return null;
        }
    }

    public class Camera : Behaviour
    {
        public int cullingMask { get; set; }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    /// <summary>
    /// The device's Java side: calls are logged; "exitGame" answers as the device's confirm dialog
    /// would, by sending ExitGame to the "AVOSCloud" object; "pay" goes to the payment service's
    /// stand-in (Billing.cs).
    /// </summary>
    public class AndroidJavaObject
    {
        internal string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            // A new object named after the field is returned in place of the Java static field's
            // value that Unity reads.
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("device: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "exitGame")
            {
                GameObject go = GameObject.Find("AVOSCloud");
                if (go != null) go.SendMessage("ExitGame");
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("device: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "pay") return (T)(object)Billing.Pay();
            // Every method other than pay returns default(T) in this stub, while Unity returns
            // what the Java method gives back.
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
