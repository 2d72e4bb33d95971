// Stand-in for the Unity engine (UnityEngine): objects, scripts, frames, timers and scenes.
// Not Unity: written from the calls the game's scripts make. Time is simulated in fixed frames
// of 1/60 s, and the host (the console start or a test) builds the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Only Awake is sent on activation, and nothing on deactivation; Unity also sends
            // OnEnable here and OnDisable when an object goes inactive.
            if (value && activeInHierarchy && Host.built) Host.AwakeTree(transform);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Host.built && activeInHierarchy && component is MonoBehaviour script) Host.Awake(script);
            return component;
        }

        /// <summary>Calls the named method, private ones too, on every script of this active object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var script in components.OfType<MonoBehaviour>().ToList())
                    received |= script.Call(methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only exact names match here; in Unity a name containing '/' is followed as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position and ordered children; no rotation or scale.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.SelectMany(c => c.Tree()));
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));

        public void StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

        /// <summary>
        /// A name with no matching method throws a NullReferenceException here; Unity logs that the
        /// coroutine couldn't be started.
        /// </summary>
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Method(methodName, 0).Invoke(this, null));

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        MethodInfo Method(string methodName, int parameters)
        {
            var key = (GetType(), methodName, parameters);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters);
            return method;
        }

        /// <summary>Calls a method by name, as Unity does for its messages; false when there is none.</summary>
        internal bool Call(string methodName, params object[] args)
        {
            var method = Method(methodName, args.Length);
            if (method == null) return false;
            try { method.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime => Host.FrameTime;
        public static float time => (float)Host.now;
    }

    public enum KeyCode { Escape }

    /// <summary>The pointer and keys, set by the host frame by frame.</summary>
    public static class Input
    {
        static bool down, held, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Any button other than 0 always reads as not pressed here; Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static void SetPointer(Vector3 position, bool pressedThisFrame, bool isHeld, bool releasedThisFrame)
        {
            mousePosition = position;
            down = pressedThisFrame;
            held = isHeld;
            up = releasedThisFrame;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) keys.Add(key); else keys.Remove(key);
        }
    }

    /// <summary>
    /// The host's side of the engine: registered scene builders, the loaded scene's objects, and
    /// the frame loop (Start, physics, Update, Invoke, coroutines, then a pending scene load).
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour script, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<(MonoBehaviour script, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static bool built;
        static string pending;
        internal static double now;
        static long frames;

        public static string sceneName { get; private set; }
        public static bool quitRequested { get; set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Drops the current scene and builds the named one, then wakes its active scripts.</summary>
        public static void Load(string scene)
        {
            objects = new List<GameObject>();
            invokes = new List<(MonoBehaviour, string, double)>();
            routines = new List<(MonoBehaviour, IEnumerator, double)>();
            Physics.contacts.Clear();
            built = false;
            sceneName = scene;
            builders[scene]();
            built = true;
            foreach (var o in objects.ToList())
                if (o.activeInHierarchy) AwakeTree(o.transform);
        }

        internal static void RequestLoad(string scene)
        {
            if (builders.ContainsKey(scene)) pending = scene;
            else Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void AwakeTree(Transform root)
        {
            foreach (var t in root.Tree().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var script in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Awake(script);
        }

        internal static void Awake(MonoBehaviour script)
        {
            if (script.awoken) return;
            script.awoken = true;
            script.Call("Awake");
        }

        static List<MonoBehaviour> ActiveScripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.awoken).ToList();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            now = ++frames / 60.0;
            foreach (var script in ActiveScripts().Where(s => !s.started))
            {
                script.started = true;
                // Start is called like any method, so a Start declared as returning IEnumerator
                // only creates the enumerator and none of its body runs; Unity runs such a Start
                // as a coroutine.
                script.Call("Start");
            }
            Physics.Step();
            foreach (var script in ActiveScripts().Where(s => s.started))
                if (script.gameObject.activeInHierarchy) script.Call("Update");

            foreach (var due in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(due);
                // A due Invoke whose method name has no match is dropped silently here; Unity logs
                // an error that the method couldn't be called.
                due.script.Call(due.method);
            }
            foreach (var r in routines.ToList())
            {
                if (r.at > now + 1e-6) continue;
                routines.Remove(r);
                if (r.script.gameObject.activeInHierarchy) StartRoutine(r.script, r.routine);
            }

            if (pending != null)
            {
                string scene = pending;
                pending = null;
                Load(scene);
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 60 - 1e-3); i > 0 && !quitRequested; i--) Step();
        }

        /// <summary>Runs a coroutine up to its next yield and schedules the rest.</summary>
        internal static void StartRoutine(MonoBehaviour script, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); return; }
            if (!more) return;
            double wait = routine.Current is WaitForSeconds w ? w.seconds : 1e-3;
            routines.Add((script, routine, now + wait));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
    }
}
