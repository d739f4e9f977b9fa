// Stand-in for the Unity engine: objects, game objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        internal static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original) => EngineHost.Clone(original);
        internal Object CopyOf() => (Object)MemberwiseClone();
        public static void Destroy(Object obj) { if (obj) EngineHost.toDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in EngineHost.all.ToArray())
            {
                if (!g.InScene || !g.activeInHierarchy) continue;
                if (g is T go) return go;
                foreach (var c in g.components)
                    if (c is T t) return t;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keep, active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            EngineHost.all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.Root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineHost.Sync(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Collect(GameObject g)
            {
                foreach (var c in g.components)
                    if (c is T t) found.Add(t);
                foreach (var child in g.transform.children)
                    if (child.gameObject.active) Collect(child.gameObject);
            }
            Collect(this);
            return found.ToArray();
        }

        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);

        /// <summary>
        /// A message that no component picks up is silently ignored in this stub, unlike Unity,
        /// whose default RequireReceiver option logs an error.
        /// </summary>
        void Send(string methodName, bool withValue, object value)
        {
            foreach (var c in components.ToArray())
            {
                if (c.destroyed) continue;
                var m = withValue ? EngineHost.Method(c.GetType(), methodName, 1) : null;
                if (m != null) EngineHost.Invoke(c, m, value);
                else if ((m = EngineHost.Method(c.GetType(), methodName, 0)) != null) EngineHost.Invoke(c, m);
            }
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in EngineHost.all.ToArray())
                if (g.InScene && g.activeInHierarchy && PathMatch(g.transform, parts)) return g;
            return null;
        }

        static bool PathMatch(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0] == "" && parts.Length > 1) return t == null;
                if (t == null || t.name != parts[i]) return false;
                t = t.parent;
            }
            return true;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in EngineHost.all.ToArray())
                if (g.InScene && g.activeInHierarchy && g.tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b) EngineHost.Sync(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.InScene || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine);
            if (co.Step() && !destroyed && go.InScene && go.activeInHierarchy) coroutines.Add(co);
            return co;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int frame;
        double at;
        Coroutine wait;
        internal bool done;

        internal Coroutine(IEnumerator routine) => stack.Push(routine);

        internal bool Due => EngineHost.frame >= frame && EngineHost.time + 1e-4 >= at && (wait == null || wait.done);

        // Runs to the next yield; false once finished.
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                var e = stack.Peek();
                if (!e.MoveNext()) { stack.Pop(); continue; }
                if (e.Current is IEnumerator sub) { stack.Push(sub); continue; }
                frame = EngineHost.frame + 1;
                at = e.Current is WaitForSeconds w ? EngineHost.time + w.seconds : 0;
                wait = e.Current as Coroutine;
                return true;
            }
            done = true;
            return false;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
