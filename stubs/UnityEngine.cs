// Stand-in for the Unity engine API that the scripts call, with the host's player loop (Unity is not rebuilt).
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object obj)
        {
            // Unlike Unity, the == operator is not overloaded here, so a destroyed object compared
            // with null gives false; only this bool test treats it as null.
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static Object FindObjectOfType(Type type)
        {
            // Searches every object, inactive ones and disabled components too, unlike Unity,
            // which returns only active objects.
            return GameObject.all.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        // Nothing is unloaded on a level load here, so every object already stays.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // The callback runs even when the GameObject is inactive, unlike Unity.
                PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            PlayerLoop.Step(coroutine);
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { target = this, method = methodName, at = Time.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: unlike Unity, no OnEnable or OnDisable is called, and
            // RunFrame just skips inactive objects.
            active = value;
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.active && o.name == name);
        }

        // As for a component added at run time: Awake, then OnEnable.
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.Call(component, "Awake");
            // Awake runs even on an inactive GameObject, unlike Unity, which waits for activation;
            // RequireComponent adds nothing here either.
            if (component is Behaviour && (component as Behaviour).enabled) PlayerLoop.Call(component, "OnEnable");
            return component;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (PlayerLoop.Find(component, methodName) == null) continue;
                received = true;
                PlayerLoop.Call(component, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal int yieldedFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
    }

    // The host's side, not Unity API: runs frames, presses keys and clears everything for the next test.
    public static class PlayerLoop
    {
        public static float FrameTime = 0.1f;
        internal static int frame;
        internal static KeyCode nextKey;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();

        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float at;
        }

        public static void RunFrame()
        {
            frame++;
            // Time advances a fixed FrameTime per frame and ignores Time.timeScale, unlike Unity's
            // scaled time: frame 3 at 0.1 gives 0.3.
            Time.time = frame * FrameTime;
            Input.keyDown = nextKey;
            nextKey = KeyCode.None;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.enabled || !behaviour.gameObject.activeSelf) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    IEnumerator routine = Call(behaviour, "Start") as IEnumerator;
                    if (routine != null) behaviour.StartCoroutine(routine);
                }
                Call(behaviour, "Update");
            }
            foreach (Invocation due in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (frame > coroutine.yieldedFrame && Time.time >= coroutine.resumeAt)
                {
                    coroutines.Remove(coroutine);
                    Step(coroutine);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) RunFrame();
        }

        public static void PressKey(KeyCode key)
        {
            nextKey = key;
        }

        // Destroys every object (OnDisable, OnDestroy), then clears prefs, keywords, time and the stand-ins' state.
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enabled) Call(behaviour, "OnDisable");
                Call(behaviour, "OnDestroy");
            }
            foreach (GameObject obj in GameObject.all)
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            coroutines.Clear();
            invokes.Clear();
            PlayerPrefs.prefs.Clear();
            Shader.keywords.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            nextKey = KeyCode.None;
            Application.loadedLevelName = string.Empty;
            Application.logMessageReceived = null;
            Advertisements.Advertisement.initialized = false;
            Advertisements.Advertisement.nextResult = Advertisements.ShowResult.Finished;
            Facebook.Unity.FB.Reset();
            com.example.passmsg.MainActivity.Reset();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void Step(Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            if (!running) return;
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            // Unlike Unity, WaitForSeconds ignores timeScale, and any other yielded value, a
            // Coroutine or WWW included, just waits until the next frame.
            coroutine.resumeAt = wait != null ? Time.time + wait.seconds : 0;
            coroutine.yieldedFrame = frame;
            coroutines.Add(coroutine);
        }

        // A message method of that name, public or not, taking no argument or one.
        internal static MethodInfo Find(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1) return method;
                }
            }
            return null;
        }

        // As Unity does, an exception in a script is logged and the loop goes on.
        internal static object Call(object target, string name, object arg = null)
        {
            MethodInfo method = Find(target, name);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Write(message, LogType.Error);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;
        public static string loadedLevelName { get; internal set; }
        static int levelsLoaded;

        internal static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace is always empty here, unlike Unity.
            if (logMessageReceived != null) logMessageReceived(text, string.Empty, type);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            // The level loads at once and nothing is destroyed; OnLevelWasLoaded gets a running
            // count of loads rather than Unity's level index, so the first load passes 1.
            loadedLevelName = levelName;
            Debug.Log("[unity] level loaded: " + levelName);
            levelsLoaded++;
            foreach (MonoBehaviour behaviour in PlayerLoop.Behaviours()) PlayerLoop.Call(behaviour, "OnLevelWasLoaded", levelsLoaded);
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[unity] OpenURL: " + url);
        }

        // The stand-in device has no network.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory and are cleared by Reset, unlike Unity, which keeps them on
        /// disk.
        /// </summary>
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Only stored: nothing in this stub reads it.
        /// </summary>
        public static float timeScale = 1;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == keyDown;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720, sleepTimeout;

        public static bool fullScreen
        {
            set { Debug.Log("[unity] Screen.fullScreen = " + value); }
        }
    }

    public class WWW
    {
        public string error;
        public byte[] bytes = new byte[0];

        // Done when constructed: file:// reads the file, http(s):// asks HttpClient, anything else is an error.
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes(url.Substring("file://".Length));
                }
                else if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage response = client.GetAsync(url).Result)
                    {
                        bytes = response.Content.ReadAsByteArrayAsync().Result;
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    error = "<url> malformed";
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // The size of a PNG image; anything else gives Unity's small 8x8 texture.
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length > 24 && Encoding.ASCII.GetString(bytes, 1, 3) == "PNG";
                return new Texture2D(png ? BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)) : 8, png ? BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)) : 8, TextureFormat.RGB24, false);
            }
        }
    }

    public class WWWForm
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            // The file name is dropped here, unlike Unity, which sends it with the data.
            fields[fieldName] = contents;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        // No renderer here: the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// Writes a valid PNG of width by height whose pixels are all zero, so black, since
        /// ReadPixels stores nothing; Unity encodes the texture's real pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal)) zlib.Write(new byte[(width * 3 + 1) * height]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero = new Vector2();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // A TextAsset from Resources/ beside the game's assembly, or null.
        public static Object Load(string path)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class Shader
    {
        internal static HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword)
        {
            if (keywords.Add(keyword)) Debug.Log("[unity] shader keyword on: " + keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            if (keywords.Remove(keyword)) Debug.Log("[unity] shader keyword off: " + keyword);
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            return keywords.Contains(keyword);
        }
    }

    // Calls the static method of that name on the stand-in class whose full C# name is the Java class name.
    public class AndroidJavaClass : IDisposable
    {
        Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return (T)method.Invoke(null, args);
        }

        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored: AddComponent never adds it, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.SocialPlatforms
{
}
