// Stand-in for the Unity engine (not Unity's code): time, input, screen, application and scenes,
// saved settings, resources, the log, physics components and the Android host activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host sets the held keys, by the engine's key names, and the touches of a frame.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>();
        public static Touch[] touches = new Touch[0];
        static readonly HashSet<string> heldBefore = new HashSet<string>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        /// <summary>
        /// True on the first frame of a hold only.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return held.Contains(name) && !heldBefore.Contains(name);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey("mouse " + button);
        }

        /// <summary>
        /// -1, 0 or 1 from a/d and the left/right arrows, or from s/w and the down/up arrows; any
        /// other axis stays 0.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
                return Pressed("d", "right") - Pressed("a", "left");
            if (axisName == "Vertical")
                return Pressed("w", "up") - Pressed("s", "down");
            return 0;
        }

        static float Pressed(string key, string arrow)
        {
            return GetKey(key) || GetKey(arrow) ? 1 : 0;
        }

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static int loadedLevel
        {
            get { return Engine.sceneIndex; }
        }

        /// <summary>
        /// The load takes effect at the end of the frame; an unknown scene logs an error.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }
    }

    /// <summary>
    /// Held in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    /// <summary>
    /// Loads the file of that name, any extension, from Resources/ beside the program: a sprite
    /// when one is asked for, a clip for a .wav, else a texture.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset = type == typeof(Sprite) ? new Sprite() : Path.GetExtension(file) == ".wav" ? new AudioClip() : new Texture();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.objects.Concat<Object>(Engine.objects.SelectMany(o => o.components)).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// Writes to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Stand-in for the Android host activity: a static call is written to standard output, e.g.
    /// MainActivity.ShowMsg(pause).
    /// </summary>
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine(className.Substring(className.LastIndexOf('.') + 1) + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    /// <summary>
    /// Only the type: nothing here makes a request.
    /// </summary>
    public class WWW
    {
        public string error { get; private set; }
        public string data { get; private set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        internal Vector3 force;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    /// <summary>
    /// A box the size of its object's scale, centred on its position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; private set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.SceneName() };
        }
    }
}
