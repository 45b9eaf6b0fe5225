// Stand-in for the Unity player loop (UnityEngine): a deterministic frame loop, messages sent to
// MonoBehaviours by name, coroutines, Invoke, scene loading through builders the host registers,
// and Time, Application, PlayerPrefs, Input and Debug. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The part of the Unity player that the host drives: frames, scenes, keys, focus.</summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; public int frame; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int quiet;
        static bool inFrame;
        static string pendingScene;

        /// <summary>Exceptions thrown by scripts; like Unity, the engine logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string SceneName { get; private set; }
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame) LoadPending();
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyGameObject(go);
            int first = objects.Count;
            quiet++;
            try { scenes[name](); }
            finally { quiet--; }
            SceneName = name;
            var built = objects.GetRange(first, objects.Count - first);
            foreach (var go in built)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) Enable(c);
        }

        /// <summary>Runs one frame: Start, Update, Invoke, coroutines, animation, audio, scene load.</summary>
        public static void Step()
        {
            // Each frame advances a fixed step of 1/targetFrameRate seconds, or 1/60 when that is
            // 0 or less, instead of measured wall-clock time as in Unity; realtimeSinceStartup
            // follows the same step.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            inFrame = true;
            try
            {
                var live = Behaviours();
                foreach (var b in live)
                    if (Alive(b) && b.awoken && !b.started) { b.started = true; Send(b, "Start"); }
                foreach (var b in live)
                    if (Alive(b) && b.started) Send(b, "Update");
                foreach (var i in invokes.ToArray())
                {
                    if (i.at > Time.time || i.frame == Time.frameCount || !invokes.Contains(i)) continue;
                    invokes.Remove(i);
                    if (!i.owner.destroyed) Send(i.owner, i.method);
                }
                foreach (var r in routines.ToArray())
                {
                    if (!routines.Contains(r)) continue;
                    if (!Alive(r.owner)) { routines.Remove(r); continue; }
                    if (r.frame == Time.frameCount || !Ready(r)) continue;
                    routines.Remove(r);
                    Advance(r);
                }
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (var c in go.components.ToArray())
                        {
                            if (c is Animator animator) animator.Tick(Time.deltaTime);
                            else if (c is Animation animation) animation.Tick(Time.deltaTime);
                            else if (c is AudioSource audio) audio.Tick(dt);
                        }
            }
            finally { inFrame = false; }
            Input.keys.Clear();
            if (pendingScene != null) LoadPending();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - 0.0001f;
            while (Time.realtimeSinceStartup < end) Step();
        }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>The application loses or regains focus.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (var b in Behaviours())
                if (Alive(b)) Send(b, "OnApplicationFocus", hasFocus);
        }

        /// <summary>Destroys every object, even those kept across loads, and starts time anew.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyGameObject(go);
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            Exceptions.Clear();
            Input.keys.Clear();
            pendingScene = null;
            Time.Reset();
            Application.targetFrameRate = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                foreach (var c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Enable(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Activate(child.gameObject);
        }

        internal static void Enable(Component c)
        {
            if (quiet > 0 || c.destroyed) return;
            c.OnActivated();
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (quiet > 0) return;
            if (active) { Activate(go); return; }
            Deactivate(go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDisable");
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
            if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (active) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!Alive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Advance(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); return; }
            if (!more) return;
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
            routines.Add(r);
        }

        static bool Ready(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.time >= r.until;
            if (r.wait is WaitUntil u)
            {
                try { return u.predicate(); }
                catch (Exception e) { Report(e); routines.Remove(r); return false; }
            }
            // Any other yield value, including a Coroutine from a nested StartCoroutine, resumes
            // on the next frame, whereas Unity waits for a nested coroutine to finish.
            return true;
        }

        /// <summary>Calls a message on a behaviour by name, private methods of base classes too.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == args.Length) { method = m; break; }
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Internal here, while Unity's Time.frameCount is public.
        /// </summary>
        internal static int frameCount { get; set; }
        public static float timeScale { get; set; } = 1;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    /// <summary>
    /// Only three platforms, far fewer than Unity's enum.
    /// </summary>
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Settable here: the host starts the game as Android with --android.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }
        /// <summary>The program's folder, where the songs are copied.</summary>
        public static string persistentDataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
    }

    /// <summary>In memory, for the run of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    /// <summary>
    /// Only Escape exists, unlike Unity's full key list.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// A key reads as held only in the frame after PressKey, since Step clears the set; Unity
        /// reports a key for as long as it is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists and SceneManager.LoadScene ignores the mode, unlike Unity, which also
    /// loads scenes additively.
    /// </summary>
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current frame, or at once between frames.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.LoadScene(sceneName); }
    }
}
