// Stand-in for the Unity player loop and its services (Time, Input, Screen, Application,
// Resources, Debug, JsonUtility, coroutines). Engine is the host side that Unity has no class
// for: tests and the example step frames with it, as the engine would run a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static string pendingLevel;
        internal static int frame;
        static Collider pressed;

        // The objects of the scene, for the host to look at.
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy).ToList();

        // A GameObject kept out of the scene (no callbacks), to instantiate.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        // Empties the scene, persistent objects too, and resets Time, Input, Screen and the
        // service stand-ins.
        public static void Reset(string level = "")
        {
            foreach (GameObject g in objects.ToList()) g.MarkDestroyed();
            destroys.Clear();
            routines.Clear();
            loaded.Clear();
            Physics.touching.Clear();
            pendingLevel = null;
            pressed = null;
            frame = 0;
            Application.loadedLevelName = level;
            Time.Reset();
            Input.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            GUI.matrix = Matrix4x4.identity;
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.Apple.ReplayKit.ReplayKit.Reset();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            frame++;
            Time.BeginFrame();
            Input.BeginFrame();
            bool started;
            do
            {
                started = false;
                foreach (MonoBehaviour mb in Behaviours())
                    if (!mb.started) { mb.started = started = true; mb.Invoke("Start"); }
            } while (started);
            while (Time.BeginFixedStep())
            {
                Call("FixedUpdate");
                Physics.Step();
                Resume(r => r.wait is WaitForFixedUpdate);
                Time.EndFixedStep();
            }
            MouseEvents();
            Call("Update");
            Resume(r => r.frame < frame && (!(r.wait is YieldInstruction) || r.wait is WaitForSeconds && Time.time >= r.due));
            Call("LateUpdate");
            Call("OnPostRender", mb => mb.GetComponent<Camera>() is Camera c && c.enabled);
            // OnGUI runs once a frame here. Unity calls it once per GUI event, which means at
            // least a layout pass and a repaint pass each frame.
            Call("OnGUI");
            Resume(r => r.wait is WaitForEndOfFrame);
            foreach ((Object obj, float due) d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                if (d.obj) d.obj.DestroyNow();
            }
            if (pendingLevel != null)
            {
                foreach (GameObject g in objects.Where(g => !g.transform.parent && !g.persistent && !g.prefab).ToList()) g.DestroyNow();
                Application.loadedLevelName = pendingLevel;
                pendingLevel = null;
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.enabled).ToList();

        static void Call(string method, Func<MonoBehaviour, bool> only = null)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.enabled && mb.started && mb.gameObject.activeInHierarchy && (only == null || only(mb))) mb.Invoke(method);
        }

        // On a press the collider under the mouse gets OnMouseDown, OnMouseDrag while held,
        // OnMouseUp on release and OnMouseUpAsButton if the release is still over it.
        static void MouseEvents()
        {
            Collider under = null;
            if (Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) under = hit.collider;
            if (Input.GetMouseButtonDown(0) && under) (pressed = under).gameObject.Deliver("OnMouseDown", null);
            else if (Input.GetMouseButton(0) && pressed) pressed.gameObject.Deliver("OnMouseDrag", null);
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                pressed.gameObject.Deliver("OnMouseUp", null);
                if (under == pressed) pressed.gameObject.Deliver("OnMouseUpAsButton", null);
                pressed = null;
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public int frame;
            public float due;
            public bool done;
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Routine r = new Routine { owner = owner, name = name };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines) if (r.owner == owner && r.name == name) r.done = true;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.done = true;
                if (!r.done && ready(r)) Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }

        static void Advance(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); r.done = true; return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                r.frame = frame;
                if (r.wait is WaitForSeconds w) r.due = Time.time + w.seconds;
                return;
            }
        }

        internal static Object Load(string path, Type type)
        {
            string key = type.Name + "/" + path;
            if (!loaded.TryGetValue(key, out Object o))
                loaded[key] = o = type == typeof(AudioClip) ? new AudioClip { name = path } : Prefab(path);
            return o;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static float maximumDeltaTime = 1 / 3f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount => Engine.frame;
        static double frameTime, fixedTime;
        static float frameDelta;

        internal static void Reset()
        {
            frameTime = fixedTime = time = deltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }

        // Each frame is 1/60 s times timeScale.
        internal static void BeginFrame()
        {
            // deltaTime is fixed here rather than measured. At timeScale 1 each frame adds 1/60 s,
            // so with fixedDeltaTime 0.02 most frames run one fixed step and every sixth frame
            // runs none (frame 1 at 0.0167 s runs none, frame 2 at 0.0333 s runs the step due at
            // 0.02 s).
            deltaTime = frameDelta = Math.Min(1 / 60f, maximumDeltaTime) * timeScale;
            frameTime += deltaTime;
            time = (float)frameTime;
        }

        // Fixed steps at 50 Hz of game time; during one, time and deltaTime are the step's.
        internal static bool BeginFixedStep()
        {
            if (fixedTime + fixedDeltaTime > frameTime + 1e-6) return false;
            fixedTime += fixedDeltaTime;
            time = (float)fixedTime;
            deltaTime = fixedDeltaTime;
            return true;
        }

        internal static void EndFixedStep()
        {
            time = (float)frameTime;
            deltaTime = frameDelta;
        }
    }

    public enum KeyCode { None, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Z }

    // Input as the host sets it; Down and Up come from the change between frames.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
        public static Vector3 mousePosition;

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            now.Clear();
            before.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            before = now;
            now = new HashSet<string>(held);
        }

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButton(string name, bool down) => Set("button " + name, down);
        public static void SetKey(string name, bool down) => Set("key " + name, down);
        public static void SetMouseButton(int button, bool down) => Set("mouse " + button, down);
        static void Set(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }

        /// <summary>
        /// An axis or button the host never set reads 0 or false here. Unity throws an
        /// ArgumentException for a name missing from the Input Manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButton(string name) => now.Contains("button " + name);
        public static bool GetButtonDown(string name) => Down("button " + name);
        public static bool GetKey(string name) => now.Contains("key " + name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(string name) => Down("key " + name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(string name) => before.Contains("key " + name) && !now.Contains("key " + name);
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
        public static bool GetMouseButton(int button) => now.Contains("mouse " + button);
        public static bool GetMouseButtonDown(int button) => Down("mouse " + button);
        public static bool GetMouseButtonUp(int button) => before.Contains("mouse " + button) && !now.Contains("mouse " + button);
        static bool Down(string name) => now.Contains(name) && !before.Contains(name);

        // Unity's key names: "up" for UpArrow, "return" for Return.
        static string Name(KeyCode key) => key.ToString().Replace("Arrow", "").ToLowerInvariant();
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        static string dataPath = Path.Combine(Path.GetTempPath(), "glider");
        /// <summary>
        /// The path is a folder "glider" in the temp directory, created on each read, and the host
        /// may set it. Unity's is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        /// <summary>
        /// This is always false here, so GameData sets forceJoystick on every run. Unity gives true
        /// on mobile players.
        /// </summary>
        public static bool isMobilePlatform => false;

        // At the end of the frame every object not kept by DontDestroyOnLoad goes; scenes are not
        // written, so the new level is empty.
        public static void LoadLevel(string name) => Engine.pendingLevel = name;

        // Nothing is rendered, so the file holds a blank 1x1 image.
        public static void CaptureScreenshot(string filename, int superSize) =>
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
    }

    // The game's art and sounds are not here: each path gives a blank placeholder of that name.
    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => (T)Engine.Load(path, typeof(T));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties but skips
        /// private [SerializeField] fields. Unity's JsonUtility writes public and [SerializeField]
        /// fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
