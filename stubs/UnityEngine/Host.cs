// Stand-in for the Unity engine's player loop (Unity engine, not available here). Host is the
// stand-in's own API for the program that plays the engine's part: it registers scene builders,
// loads scenes, steps frames and delivers pointer events to a named object. Time, Debug and
// SceneManager are the engine's static classes as the scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal class Pending
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float due;
            public Pending(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Pending> s_Invokes = new List<Pending>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static string s_PendingScene;
        static bool s_Loading;

        /// <summary>Per-frame work of the other stand-ins (tweens, audio): scaled and unscaled delta.</summary>
        internal static event Action<float, float> Frame;
        /// <summary>Raised by Reset so the other stand-ins drop their state.</summary>
        internal static event Action Resetting;

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action builder) { s_Scenes[name] = builder; }

        internal static IEnumerable<Component> Components() { return s_Components.ToArray(); }

        /// <summary>Loads a scene now: destroys every object not kept, builds the scene, wakes it.</summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null && !go.m_DontDestroy)
                    DestroyNow(go);
            ActiveScene = name;
            s_Loading = true;
            // A name that was never registered throws KeyNotFoundException here, unlike Unity,
            // which logs an error that the scene cannot be loaded.
            try { s_Scenes[name](); }
            finally { s_Loading = false; }
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null)
                    Sync(go);
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float dt = FrameTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // No cap is applied here, unlike Unity, which limits deltaTime to
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledTime += dt;
            Time.time += Time.deltaTime;

            // Physics runs exactly once per frame here and no FixedUpdate message is ever sent,
            // unlike Unity, which steps physics on a fixed timestep, zero or more times per frame,
            // and calls FixedUpdate on each step.
            Physics2D.Simulate();
            foreach (var mb in Live())
                if (!mb.m_Started && mb.m_On)
                {
                    mb.m_Started = true;
                    Call(mb, "Start", null);
                }
            foreach (var mb in Live())
                if (mb.m_Started && mb.m_On)
                    Call(mb, "Update", null);
            foreach (var p in s_Invokes.Where(p => p.due <= Time.time).ToArray())
            {
                s_Invokes.Remove(p);
                if (p.owner != null)
                    Call(p.owner, p.method, null);
            }
            foreach (var c in s_Coroutines.ToArray())
                if (c.Ready && c.owner != null)
                    c.Step();
            s_Coroutines.RemoveAll(c => c.done || c.owner == null);
            Animation.Tick(Time.deltaTime);
            if (Frame != null)
                Frame(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var mb in Live())
                if (mb.m_Started && mb.m_On)
                    Call(mb, "LateUpdate", null);
            foreach (var d in s_Destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                s_Destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (s_PendingScene != null)
                LoadScene(s_PendingScene);
        }

        /// <summary>Runs frames for the given time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
                Step();
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in s_Components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.m_On && !mb.m_Destroyed)
                    list.Add(mb);
            }
            return list;
        }

        /// <summary>The first active scene object of that name ("Name#k": the k-th), or null.</summary>
        public static GameObject Find(string name)
        {
            int hash = name.LastIndexOf('#');
            int k = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 1;
            name = hash > 0 ? name.Substring(0, hash) : name;
            return s_Objects.Where(g => g.name == name && !g.m_Destroyed && g.InScene && g.activeInHierarchy).Skip(k - 1).FirstOrDefault();
        }

        /// <summary>Pointer down on the named active object, as the EventSystem would send it.</summary>
        public static bool PointerDown(string name)
        {
            return Send<IPointerDownHandler>(name, (h, e) => h.OnPointerDown(e), new PointerEventData());
        }

        /// <summary>A click: pointer down, then click, on the named active object.</summary>
        public static bool Click(string name)
        {
            // No pointer-up is sent between down and click, unlike Unity, where the click follows
            // OnPointerUp on release.
            bool found = PointerDown(name);
            Send<IPointerClickHandler>(name, (h, e) => h.OnPointerClick(e), new PointerEventData());
            return found;
        }

        /// <summary>A drag by delta on the named active object: begin drag, then end drag.</summary>
        public static bool Drag(string name, Vector2 delta)
        {
            var e = new PointerEventData { delta = delta };
            // No OnDrag calls are sent between begin and end, unlike Unity, which calls OnDrag on
            // each pointer move. pressPosition stays at zero, so the end position equals delta.
            bool found = Send<IBeginDragHandler>(name, (h, d) => h.OnBeginDrag(d), e);
            e.position = e.pressPosition + delta;
            Send<IEndDragHandler>(name, (h, d) => h.OnEndDrag(d), e);
            return found;
        }

        static bool Send<T>(string name, Action<T, PointerEventData> call, PointerEventData e)
        {
            // Only handlers on the named object receive the event, unlike Unity's EventSystem,
            // which picks the target by raycast and passes the event up to the nearest parent that
            // handles it.
            var go = Find(name);
            if (go == null)
                return false;
            foreach (var h in go.GetComponents<T>())
            {
                var b = h as Behaviour;
                if (b == null || b.isActiveAndEnabled)
                    call(h, e);
            }
            return true;
        }

        /// <summary>Destroys every object and drops all engine state (one world, one test at a time).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            s_Objects.Clear();
            s_Components.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            s_PendingScene = null;
            ActiveScene = null;
            Time.Reset();
            if (Resetting != null)
                Resetting();
        }

        internal static void Destroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
                return;
            }
            foreach (var child in go.transform.m_Children.ToArray())
                DestroyNow(child.gameObject);
            foreach (var c in go.m_Components.ToArray())
                DestroyComponent(c);
            if (go.transform.m_Parent != null)
                go.transform.m_Parent.m_Children.Remove(go.transform);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_On)
                {
                    mb.m_On = false;
                    Call(mb, "OnDisable", null);
                }
                if (mb.m_Awoken)
                    Call(mb, "OnDestroy", null);
                StopCoroutines(mb);
            }
            c.m_Destroyed = true;
            s_Components.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in s_Coroutines)
                if (c.owner == mb)
                    c.done = true;
        }

        /// <summary>Brings the lifecycle of an object and its children in line with its state.</summary>
        internal static void Sync(GameObject go)
        {
            if (s_Loading || go.m_Destroyed)
                return;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null)
                    SyncBehaviour(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                Sync(child.gameObject);
        }

        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if (s_Loading || mb.m_Destroyed)
                return;
            var go = mb.gameObject;
            bool active = go.activeInHierarchy && go.InScene;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake", null);
            }
            bool on = active && mb.m_Enabled && mb.m_Awoken && !mb.m_Destroyed;
            if (on == mb.m_On)
                return;
            mb.m_On = on;
            if (!go.activeInHierarchy)
                StopCoroutines(mb);
            Call(mb, on ? "OnEnable" : "OnDisable", null);
        }

        /// <summary>
        /// Calls a message by name as Unity does: the most derived declaration first, any access
        /// level; with no argument the parameterless one, else one taking the argument.
        /// </summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var type = mb.GetType();
            string key = type.FullName + "." + name + (arg == null ? "" : "/1");
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == (arg == null ? 0 : 1)
                            && (m == null || mi.GetParameters().Length == 0))
                            m = mi;
                s_Methods[key] = m;
            }
            if (m == null)
                return arg != null && Call(mb, name, null);
            try
            {
                m.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + type.Name + "." + name
                    + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output, with a plain prefix for warnings and errors and no stack
        /// trace or context object, unlike Unity's console log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
    }
}
