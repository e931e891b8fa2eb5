// Stand-in for the Unity engine (not rebuilt): GameObject with components, activation, tags and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        // A type assignable to Transform (RectTransform) becomes the object's transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = typeof(Transform);
            foreach (Type t in components) if (typeof(Transform).IsAssignableFrom(t)) tt = t;
            Attach((Component)Activator.CreateInstance(tt, true));
            World.objects.Add(this);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (transform == null) transform = (Transform)c;
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t is not null; t = t._parent) if (!t.gameObject.activeSelf) return false;
                return true;
            }
        }

        internal bool isPrefab
        {
            get
            {
                for (Transform t = transform; t is not null; t = t._parent) if (t.gameObject.prefab) return true;
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            World.ActiveChanged(this, was);
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                // Asking for a RectTransform on an object made with a plain Transform logs this
                // error and returns null here, whereas Unity replaces the Transform with a
                // RectTransform.
                Debug.LogError("AddComponent: the transform type is chosen when the GameObject is made");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in req.types) if (GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!isPrefab) World.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // A component pending Destroy is still returned until the end of the frame, as in Unity.
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive, true);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive, false);
            return found.ToArray();
        }

        // Depth first, this object first; inactive objects only when asked.
        static bool Collect<T>(GameObject go, List<T> found, bool includeInactive, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) { found.Add(t); if (first) return true; }
            foreach (Transform ch in go.transform.children)
                if (Collect(ch.gameObject, found, includeInactive, first) && first) return true;
            return false;
        }

        // Calls the method (any visibility, no or one parameter) on every MonoBehaviour, enabled or not.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (destroyed) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= World.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in World.objects)
                if (!go.destroyed && go.activeInHierarchy && !go.isPrefab) yield return go;
        }

        /// <summary>
        /// Names are compared whole, so a name containing '/' is not read as a path down the
        /// hierarchy, as Unity would read it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Live()) if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object carries gives null here, and an empty array from
        /// FindGameObjectsWithTag, even when the tag is not defined, whereas Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Live()) if (go.tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Live()) if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }
}
