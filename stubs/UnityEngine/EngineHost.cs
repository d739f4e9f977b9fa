// Stand-in for the Unity engine: the host side (one scene in memory, frames, messages, cloning, destruction) that tests and the example drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static int frame;
        internal static double time, realtime;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static float FrameTime { get; set; } = 0.02f;
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-standin", "persistent");
        public static bool QuitRequested { get; internal set; }
        // What GUI.DrawTexture drew during the last frame.
        public static List<(Rect rect, Texture texture)> Drawn { get; } = new List<(Rect, Texture)>();

        public static void Press(KeyCode key) { Input.held.Add(key); if (!Input.down.Contains(key)) Input.down.Add(key); }
        public static void Release(KeyCode key) { Input.held.Remove(key); if (!Input.up.Contains(key)) Input.up.Add(key); }
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetPlatform(RuntimePlatform p) => Application.platform = p;
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        public static void Run(float seconds) => Frame((int)Math.Ceiling(seconds / FrameTime - 1e-3));

        public static void Frame(int count = 1)
        {
            for (int n = 0; n < count; n++)
            {
                foreach (var b in Behaviours())
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                    }
                foreach (var b in Behaviours())
                    if (b.live && b.started) Call(b, "Update");
                foreach (var b in Behaviours())
                    foreach (var co in b.coroutines.ToArray())
                        if (b.coroutines.Contains(co) && co.Due && !co.Step()) b.coroutines.Remove(co);
                Drawn.Clear();
                foreach (var key in Input.down.ToArray()) Gui(new Event { type = EventType.KeyDown, keyCode = key });
                Gui(new Event { type = EventType.Repaint });
                Event.current = null;
                while (toDestroy.Count > 0)
                {
                    var list = toDestroy.ToArray();
                    toDestroy.Clear();
                    foreach (var o in list) DestroyNow(o);
                }
                Input.down.Clear();
                Input.up.Clear();
                frame++;
                realtime += FrameTime;
                time += FrameTime * Time.timeScale;
            }
        }

        public static void Reset()
        {
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            all.Clear();
            toDestroy.Clear();
            resources.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            Drawn.Clear();
            frame = 0;
            time = realtime = 0;
            FrameTime = 0.02f;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            Application.loadedLevelName = "";
            QuitRequested = false;
            Event.current = null;
            PlayerPrefs.Forget();
            Random.rng = new System.Random(1);
        }

        static MonoBehaviour[] Behaviours() =>
            all.Where(g => g.InScene).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static void Gui(Event e)
        {
            foreach (var b in Behaviours())
                if (b.live)
                {
                    Event.current = e;
                    Call(b, "OnGUI");
                }
        }

        // Finds a method by name and parameter count on the type or its bases, of any access.
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        internal static object Invoke(object target, MethodInfo m, params object[] args) =>
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        static object Call(Component c, string name)
        {
            var m = Method(c.GetType(), name, 0);
            return m == null ? null : Invoke(c, m);
        }

        // Brings the behaviours of a tree in line with its state: Awake once active, OnEnable/OnDisable on change.
        internal static void Sync(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b) Sync(b);
            foreach (var t in g.transform.children.ToArray()) Sync(t.gameObject);
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed) return;
            var g = b.gameObject;
            if (!b.awoken && g.InScene && g.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
            }
            bool active = g.InScene && g.activeInHierarchy, live = active && b.enabled;
            if (live != b.live)
            {
                b.live = live;
                Call(b, live ? "OnEnable" : "OnDisable");
            }
            if (!active) b.coroutines.Clear();
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Transform t) o = t.gameObject;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.Skip(1).ToArray()) DestroyNow(c);
                g.transform.Link(null);
                all.Remove(g);
                g.transform.destroyed = true;
            }
            else if (o is Component c && c.gameObject.components.Remove(c) && c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                b.coroutines.Clear();
            }
            o.destroyed = true;
        }

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CopyOf();
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform))
                {
                    for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(c, Remap(f.GetValue(c), map));
                    if (c is MonoBehaviour b)
                    {
                        b.awoken = b.started = b.live = false;
                        b.coroutines = new List<Coroutine>();
                    }
                }
            Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.rotation = src.transform.rotation;
            g.transform.Link(parent);
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)c.CopyOf();
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // Objects of the cloned tree point at their clones; arrays and lists are copied.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                if (a.GetType().GetElementType().IsValueType) return copy;
                var idx = new int[a.Rank];
                for (int n = 0; n < a.Length; n++)
                {
                    for (int k = a.Rank - 1, r = n; k >= 0; r /= a.GetLength(k), k--) idx[k] = r % a.GetLength(k);
                    copy.SetValue(Remap(a.GetValue(idx), map), idx);
                }
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            if (v != null && v.GetType().IsClass && v.GetType().IsSerializable && v.GetType().Namespace?.StartsWith("System") != true)
            {
                // A serializable plain object of the game's (e.g. a button's delegate) is copied with its fields remapped.
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                foreach (var f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
