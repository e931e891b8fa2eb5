// Stand-in for the Unity engine (not rebuilt): Component, Behaviour, MonoBehaviour and Transform (2D hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, started, onEnabled;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        /// <summary>
        /// Read-only here, whereas Unity's Component.tag can also be set, which retags the
        /// GameObject.
        /// </summary>
        public string tag => gameObject.tag;
        internal virtual bool isEnabled => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal override bool isEnabled => _enabled;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled != value) { _enabled = value; World.EnabledChanged(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once, as Unity does; null when the object is inactive.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            co.Step();
            if (!co.done) World.coroutines.Add(co);
            return co;
        }
    }

    // Positions, rotations and scales are local to the parent; the world values compose them
    // (rotation about z in practice, scale per axis).
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Norm(value); }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles => lr.eulerAngles;

        public Vector3 position
        {
            get => _parent is null ? lp : _parent.ToWorld(lp);
            set => lp = _parent is null ? value : _parent.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? lr : Norm(_parent.rotation * lr);
            set => lr = Norm(_parent is null ? value : Inverse(_parent.rotation) * value);
        }

        public Vector3 lossyScale => _parent is null ? ls : Mul(_parent.lossyScale, ls);
        /// <summary>
        /// Only right is given here; Unity's Transform also has up and forward.
        /// </summary>
        public Vector3 right => rotation * Vector3.right;

        // A point given in this transform's space, in world space, and back.
        internal Vector3 ToWorld(Vector3 p)
        {
            Vector3 q = lp + lr * Mul(ls, p);
            return _parent is null ? q : _parent.ToWorld(q);
        }

        internal Vector3 ToLocal(Vector3 w)
        {
            Vector3 q = _parent is null ? w : _parent.ToLocal(w);
            Vector3 r = Inverse(lr) * (q - lp);
            return new Vector3(Div(r.x, ls.x), Div(r.y, ls.y), Div(r.z, ls.z));
        }

        /// <summary>
        /// There is no setter here, while Unity lets parent be assigned, which acts like SetParent
        /// with worldPositionStays true.
        /// </summary>
        public Transform parent => _parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (!p) p = null;
            if (p == _parent) return;
            for (Transform t = p; t is not null; t = t._parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            Detach();
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            World.ActiveChanged(gameObject, was);
        }

        internal void Detach()
        {
            if (_parent is not null) _parent.children.RemoveAll(c => ReferenceEquals(c, this));
            _parent = null;
        }

        // A path of child names separated by '/'; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = lr * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Quaternion Norm(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
