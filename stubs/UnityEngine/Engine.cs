// Stand-in for the Unity engine's player loop and its small services (Time, Screen, Debug,
// Application, PlayerPrefs, Input). Engine is what a host calls; the game's scripts never see it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>For a host: loads a scene, marks prefabs, and runs frames of Time.deltaTime.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static List<Coroutine> routines = new List<Coroutine>();
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by scripts so far; each is also logged, as the engine does.</summary>
        public static int exceptions;

        /// <summary>Drops the old scene, builds the new one, then runs Awake and Start.</summary>
        public static void Load(Action build)
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            Physics.Reset();
            Time.time = 0;
            Input.acceleration = Vector3.zero;
            Input.SetTouches();
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var b in Behaviours()) if (!b.awoken) Awake(b);
            StartPending();
            FlushDestroy();
        }

        /// <summary>Makes an object (with its children) an asset: outside the scene, only ever cloned.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, animations, LateUpdate, OnGUI, destroys.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            StartPending();
            // FixedUpdate runs exactly once per frame here, just before one physics step of the
            // same 0.02 s. Unity runs it zero or more times per frame, as many as the fixed
            // timestep fits into the frame's time.
            Call("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Call("Update");
            foreach (var r in routines.ToList())
                if (r.owner.Alive && r.owner.go.activeInHierarchy && Time.time >= r.resumeAt) Resume(r);
            foreach (var a in components.OfType<Animation>().Where(a => a.Alive && a.go.activeInHierarchy).ToList()) a.Step(Time.deltaTime);
            Call("LateUpdate");
            Call("OnGUI");
            FlushDestroy();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>().Where(b => b.Alive && b.go.activeInHierarchy && !b.go.isAsset).ToList();
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Invoke(b, "Awake");
        }

        static void StartPending()
        {
            foreach (var b in Behaviours())
            {
                if (!b.awoken) Awake(b);
                if (b.started || !b.Alive) continue;
                b.started = true;
                Invoke(b, "Start");
            }
        }

        static void Call(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.Alive && b.go.activeInHierarchy) Invoke(b, message);
        }

        internal static void Added(Component c)
        {
            if (!loading && c is MonoBehaviour b && c.go.activeInHierarchy && !c.go.isAsset) Awake(b);
        }

        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy);
        }

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; t is not null && m is null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Invoke(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m is null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                exceptions++;
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Resume(r);
            return r;
        }

        static void Resume(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, another
            // coroutine included, resumes it next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            r.resumeAt = Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>
        /// Clones the object with its children and components: fields are copied, and references
        /// into the copied hierarchy point at the copies. Awake runs at once on active behaviours.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position ?? original.transform.position;
            copy.transform.localRotation = rotation ?? original.transform.rotation;
            foreach (var pair in map)
                if (pair.Value is Component c && c is not Transform) CopyFields(pair.Key, c, map);
            if (!loading)
                foreach (var b in map.Values.OfType<MonoBehaviour>().ToList())
                    if (b.go.activeInHierarchy) Awake(b);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            Transform from = source.transform, to = g.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = g;
            map[from] = to;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.AddInternal(copy);
                map[c] = copy;
            }
            foreach (var child in from.children) CloneTree(child.gameObject, map).transform.SetParent(to);
            return g;
        }

        static void CopyFields(Object from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in batch)
                {
                    if (o is GameObject g)
                    {
                        g.transform.SetParent(null);
                        MarkDestroyed(g);
                    }
                    else if (o is Component c)
                    {
                        c.destroyed = true;
                        c.go.components.Remove(c);
                    }
                }
                objects.RemoveAll(g => g.destroyed);
                components.RemoveAll(c => !c.Alive);
                routines.RemoveAll(r => !r.owner.Alive);
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var child in g.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes deltaTime at 0.02 s, whereas in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 480 here, whereas Unity reports the real screen's size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>Set by Quit, for the host.</summary>
        public static bool hasQuit;

        /// <summary>
        /// This only prints the URL, whereas Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit()
        {
            // This saves and only sets a flag, so scripts keep running until the host's loop sees
            // hasQuit. Unity's Quit ends the player.
            PlayerPrefs.Save();
            hasQuit = true;
        }
    }

    /// <summary>
    /// Kept in memory; where the environment variable PLAYERPREFS names a file, read from it at
    /// first use and written to it on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs is not null) return prefs;
                prefs = new Dictionary<string, object>();
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                        prefs[parts[1]] = parts[0] == "i" ? int.Parse(parts[2]) : parts[2];
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
            if (string.IsNullOrEmpty(file)) return;
            File.WriteAllLines(file, Prefs.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Touches and tilt are values that the host sets.</summary>
    public static class Input
    {
        static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static void SetTouches(params Touch[] current) { touches = current; }
    }
}
