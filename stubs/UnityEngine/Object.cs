// Stand-in for the Unity engine (not rebuilt): Object with Unity's null, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed, dying;

        public virtual string name { get => _name; set => _name = value; }

        // Unity's null: a destroyed object equals null and is false.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? !Alive(this) : o is Object u && this == u;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

        public static Object Instantiate(Object original) => Cloner.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        // Takes effect at the end of the frame (or the first frame end t seconds on).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj) && !obj.dying) World.destroyQueue.Add((obj, Time.now + t));
        }

        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

        // Components (enabled or not) and GameObjects of live, active, non-prefab objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in World.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.isPrefab) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    // Instantiate: clones a hierarchy with Unity's serialization rules for copied fields.
    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Any other object, such as an AudioClip, is a memberwise copy, so arrays and
                // lists in it are shared with the original, whereas Unity copies them as
                // serialized data.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            World.Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            Transform o = s.transform;
            var g = new GameObject(s.name, o.GetType()) { tag = s.tag, layer = s.layer };
            g.activeSelf = s.activeSelf;
            Transform t = g.transform;
            t.CopyLocal(o);
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            map[s] = g;
            map[o] = t;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform ch in o.children) CloneTree(ch.gameObject, t, map);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        // Public or [SerializeField] fields of serializable types (all fields of the stand-in's own
        // components); never static, readonly, [NonSerialized] or delegates.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] r)) return r;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
                        && (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // A list or array of lists or arrays passes these checks, whereas Unity's serializer
            // skips such nested collections and does not copy them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Every struct passes here, whereas Unity serializes only its own structs and those
            // marked [Serializable], so a Unity clone does not copy other struct fields.
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
        }

        // References into the cloned hierarchy go to the clones; arrays, lists and serializable
        // classes are copied rather than shared.
        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null here, whereas Unity's serializer fills a null array, list or
            // serializable class field with an empty or new one. Structs are copied whole, so
            // Object references inside them still point at the originals, where Unity would point
            // them at the clones.
            if (v == null || v is string || type.IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Type et = type.GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), et, map, depth + 1), i);
                return n;
            }
            if (v is IList list)
            {
                Type et = type.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(type);
                foreach (object e in list) n.Add(Copy(e, et, map, depth + 1));
                return n;
            }
            Type ct = v.GetType();
            object c = ct.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(ct, true) : RuntimeHelpers.GetUninitializedObject(ct);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
