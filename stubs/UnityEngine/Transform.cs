// Stand-in for the Unity engine: the transform hierarchy (positions add up the parent chain; no scale or rotation maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public Transform parent { get => up; set => SetParent(value); }

        /// <summary>
        /// localPosition is kept as it is, so the world position moves with the new parent, unlike
        /// Unity, whose SetParent and parent setter keep the world position by default.
        /// </summary>
        public void SetParent(Transform p)
        {
            Link(p);
            EngineHost.Sync(gameObject);
        }

        internal void Link(Transform p)
        {
            if (up == p) return;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        internal Transform Root => up == null ? this : up.Root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }

        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
