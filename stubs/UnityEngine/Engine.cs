// Stand-in for the Unity engine's player loop and runtime services (the frame loop, coroutines,
// Time, Screen, Cursor, Input, Debug, Application and scene loading, PlayerPrefs, Resources).
// `Engine` is the host side that Unity's player would be: it registers scenes, steps frames and
// keeps the errors that messages threw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public readonly string Method;
            public float Next;
            public readonly float Rate;
            public Invocation(string method, float next, float rate) { Method = method; Next = next; Rate = rate; }
        }

        /// <summary>What one OnGUI pass drew: a label's text or a texture, where and in what
        /// colour.</summary>
        public sealed class Drawing
        {
            public string Text;
            public Texture Texture;
            public Rect Rect;
            public Color Color;
            public int FontSize;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        static float s_fixedAccumulator;
        static int s_fixedSteps;
        internal static int s_pendingLevel = -1;
        internal static AsyncOperation s_pendingAsync;
        internal static int s_loadedLevel = -1;
        static bool s_loading;

        /// <summary>Exceptions thrown by the game's messages and coroutines, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>What Debug.Log wrote.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>The last OnGUI pass, in draw order.</summary>
        public static readonly List<Drawing> Drawn = new List<Drawing>();

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            s_scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Clears the scene, the scene list, input, time and every static that the
        /// stand-in keeps, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) go.DestroyNow();
            s_objects.Clear();
            s_scenes.Clear();
            s_destroys.Clear();
            Errors.Clear();
            Log.Clear();
            Drawn.Clear();
            QuitRequested = false;
            s_fixedAccumulator = 0;
            s_pendingLevel = s_loadedLevel = -1;
            s_pendingAsync = null;
            s_loading = false;
            Physics.ResetContacts();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            GUI.color = Color.white;
            GUI.skin = new GUISkin();
        }

        internal static void Register(GameObject go) { if (!s_objects.Contains(go)) s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static List<GameObject> SceneObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        internal static void QueueDestroy(Object obj, float at) { s_destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

        /// <summary>The components of type T on active objects, destroyed ones left out.</summary>
        static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components.ToArray())
                        if (c is T && !c.m_destroyed) yield return (T)c;
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>(); }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            s_messages[key] = found;
            return found;
        }

        /// <summary>Calls a message by name, as Unity does; what it throws is logged and kept.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_destroyed) Send(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (s_loading) return;
            if (c is MonoBehaviour) Wake((MonoBehaviour)c);
            else c.OnAdded();
        }

        internal static void ComponentRemoved(Component c)
        {
            if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (!root.m_inScene || s_loading) return;
            foreach (GameObject go in Tree(root).ToList())
            {
                if (go.activeInHierarchy != nowActive) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour))
                    {
                        if (nowActive) c.OnAdded();
                        continue;
                    }
                    var mb = (MonoBehaviour)c;
                    if (nowActive) Wake(mb);
                    else
                    {
                        if (mb.m_awoken && mb.enabled) Send(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Resume(Coroutine co)
        {
            co.m_wait = null;
            co.m_waitKind = Coroutine.Kind.None;
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                co.m_done = true;
                LogException(e);
                return;
            }
            if (!more || co.m_done)
            {
                co.m_done = true;
                return;
            }
            object cur = co.m_routine.Current;
            co.m_frame = Time.frameCount;
            co.m_fixed = s_fixedSteps;
            co.m_wait = cur;
            if (cur is WaitForSeconds)
            {
                co.m_waitKind = Coroutine.Kind.Seconds;
                co.m_until = Time.time + ((WaitForSeconds)cur).m_seconds;
            }
            else if (cur is WaitForEndOfFrame) co.m_waitKind = Coroutine.Kind.EndOfFrame;
            else if (cur is WaitForFixedUpdate) co.m_waitKind = Coroutine.Kind.Fixed;
            else if (cur is Coroutine) co.m_waitKind = Coroutine.Kind.Nested;
            else if (cur is AsyncOperation) co.m_waitKind = Coroutine.Kind.Async;
            else if (cur is IEnumerator)
            {
                co.m_wait = co.m_owner.StartCoroutine((IEnumerator)cur);
                co.m_waitKind = Coroutine.Kind.Nested;
            }
            else co.m_waitKind = Coroutine.Kind.Frame;
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                foreach (Coroutine co in mb.m_coroutines.ToArray())
                {
                    if (!co.m_done && ready(co) && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Resume(co);
                }
                mb.m_coroutines.RemoveAll(c => c.m_done);
            }
        }

        static bool DueInFrame(Coroutine co)
        {
            switch (co.m_waitKind)
            {
                case Coroutine.Kind.Frame: return Time.frameCount > co.m_frame;
                case Coroutine.Kind.Seconds: return Time.frameCount > co.m_frame && Time.time >= co.m_until;
                case Coroutine.Kind.Nested: return ((Coroutine)co.m_wait).m_done;
                case Coroutine.Kind.Async: return ((AsyncOperation)co.m_wait).isDone;
                default: return false;
            }
        }

        static void SendAll(string message, bool enabledOnly = true)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy && (!enabledOnly || mb.enabled)) Send(mb, message);
        }

        /// <summary>One frame in Unity's order.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;

            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                if (!mb.m_started && mb.enabled && mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            }

            s_fixedAccumulator += deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                s_fixedSteps++;
                RunCoroutines(co => co.m_waitKind == Coroutine.Kind.Fixed && s_fixedSteps > co.m_fixed);
            }
            Time.deltaTime = deltaTime;

            SendAll("Update");
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                foreach (Invocation inv in mb.m_invokes.ToArray())
                {
                    if (Time.time < inv.Next || mb.m_destroyed) continue;
                    if (inv.Rate < 0) mb.m_invokes.Remove(inv);
                    else inv.Next += inv.Rate > 0 ? inv.Rate : deltaTime;
                    Send(mb, inv.Method);
                }
            }
            RunCoroutines(DueInFrame);
            SendAll("LateUpdate");

            Drawn.Clear();
            GUI.color = Color.white;
            SendAll("OnGUI");

            RunCoroutines(co => co.m_waitKind == Coroutine.Kind.EndOfFrame);

            foreach (AudioSource source in Components<AudioSource>()) source.Advance(deltaTime);

            foreach (var d in s_destroys.ToArray())
            {
                if (d.Value > Time.time + 1e-6f) continue;
                s_destroys.Remove(d);
                if (d.Key) d.Key.DestroyNow();
            }

            if (s_pendingAsync != null && s_pendingAsync.allowSceneActivation)
            {
                AsyncOperation op = s_pendingAsync;
                s_pendingAsync = null;
                Load(op.m_level);
                op.isDone = true;
            }
            if (s_pendingLevel >= 0)
            {
                int level = s_pendingLevel;
                s_pendingLevel = -1;
                Load(level);
            }

            Input.EndFrame();
        }

        internal static int SceneIndex(string name)
        {
            int i = s_scenes.FindIndex(s => s.Key == name);
            if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }

        internal static string SceneName(int index) { return index >= 0 && index < s_scenes.Count ? s_scenes[index].Key : ""; }

        /// <summary>Destroys everything not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void Load(int index)
        {
            if (index < 0 || index >= s_scenes.Count) return;
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.m_keepOnLoad) go.DestroyNow();
            s_loadedLevel = index;
            // As in Unity, every object of the scene exists, with its fields set, before the
            // first Awake.
            s_loading = true;
            try
            {
                s_scenes[index].Value();
            }
            finally
            {
                s_loading = false;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour)) c.OnAdded();
                    else if (!((MonoBehaviour)c).m_awoken && !c.m_destroyed) Wake((MonoBehaviour)c);
                }
            }
            SendAll("OnLevelWasLoaded", false);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = time = 0;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        static Time() { Reset(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message)
        {
            Log(message);
            Console.Error.WriteLine(message);
        }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.s_loadedLevel; } }
        public static string loadedLevelName { get { return Engine.SceneName(Engine.s_loadedLevel); } }

        /// <summary>The load happens at the end of this frame.</summary>
        public static void LoadLevel(string name) { LoadLevel(Engine.SceneIndex(name)); }
        public static void LoadLevel(int index) { if (index >= 0) Engine.s_pendingLevel = index; }

        public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Engine.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation { m_level = index };
            if (index >= 0) Engine.s_pendingAsync = op;
            return op;
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { None, Frame, Seconds, EndOfFrame, Fixed, Nested, Async }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal Kind m_waitKind;
        internal object m_wait;
        internal int m_frame, m_fixed;
        internal float m_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_level;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }

        /// <summary>Stops at 0.9 while activation is held back, as Unity's does.</summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return s_prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static void SetInt(string key, int value) { s_prefs[key] = value; }
        public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
        public static void DeleteAll() { s_prefs.Clear(); }
        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>Finds Resources/&lt;path&gt;.* next to the program and gives a blank
        /// placeholder of the asked type; a prefab is a GameObject outside the scene.</summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any()) return null;
            Object asset;
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) asset = new GameObject(file, false);
            else if (type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(1, 1);
            else if (type == typeof(Material)) asset = new Material((Shader)null);
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = file;
            return asset;
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scene loading of the stand-in lives in Application and Engine.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string name) { Application.LoadLevel(name); }
    }
}
