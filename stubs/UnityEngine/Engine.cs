// Stand-in for the Unity engine (not rebuilt): the host's scene, prefab and frame calls, and the world behind them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool quit;

        // Clears the world, builds it with waking deferred, then wakes the live objects in creation order.
        public static void LoadScene(Action build)
        {
            World.Clear();
            quit = false;
            World.deferring = true;
            try { build(); }
            finally { World.deferring = false; }
            foreach (GameObject go in World.objects.ToArray())
                if (!go.destroyed && !go.isPrefab && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) World.Wake(c);
        }

        // The object's hierarchy never wakes or runs; with a path, Resources.Load returns it.
        public static T Prefab<T>(T obj, string path = null) where T : Object
        {
            Object asset = obj is Component c ? c.gameObject : obj;
            if (asset is GameObject go) go.prefab = true;
            if (path != null) World.resources[path] = asset;
            return obj;
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            World.frame++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Time.time = (float)Time.now;
            // Behaviours made during Start or Update are not in this list and run from the next frame.
            var comps = new List<Component>();
            foreach (GameObject go in World.objects)
                if (!go.destroyed && !go.isPrefab) comps.AddRange(go.components);
            foreach (Component c in comps)
                if (!c.started && World.Runs(c)) { c.started = true; World.Call(World.Msg(c).start, c); }
            // Physics is stepped once per frame by the whole deltaTime, and FixedUpdate is never
            // sent; Unity runs FixedUpdate and the physics step at a fixed interval, zero or more
            // times per frame.
            Physics2D.Simulate(deltaTime);
            foreach (Component c in comps)
                if (c.started && World.Runs(c)) World.Call(World.Msg(c).update, c);
            World.Resume(false);
            Camera.Render();
            World.Resume(true);
            // Destroys run here after rendering and after the end-of-frame coroutines; Unity
            // carries them out after the Update loop and before rendering.
            World.FlushDestroys();
            Input.EndFrame();
            World.objects.RemoveAll(g => g.destroyed);
            World.coroutines.RemoveAll(co => co.done);
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool deferring;
        internal static int frame;

        /// <summary>
        /// Only these messages are found per type; FixedUpdate, LateUpdate and OnGUI are not among
        /// them, and other messages are reached only where Send is called by name.
        /// </summary>
        internal sealed class Messages { internal MethodInfo awake, onEnable, start, update, onDisable, onDestroy, onQuit; }
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo> sendCache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            resources.Clear();
            Time.now = 0;
            Time.time = Time.deltaTime = 0f;
            Input.Reset();
        }

        internal static Messages Msg(Component c)
        {
            Type t = c.GetType();
            if (!messages.TryGetValue(t, out Messages m))
                messages[t] = m = new Messages
                {
                    awake = Find(t, "Awake", 0), onEnable = Find(t, "OnEnable", 0), start = Find(t, "Start", 0),
                    update = Find(t, "Update", 0), onDisable = Find(t, "OnDisable", 0), onDestroy = Find(t, "OnDestroy", 0),
                    onQuit = Find(t, "OnApplicationQuit", 0)
                };
            return m;
        }

        // The most derived declaration of that name (any visibility) with at most maxParams parameters.
        static MethodInfo Find(Type type, string name, int maxParams)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        // A script's exception is logged and the game goes on, as in Unity.
        internal static void Call(MethodInfo m, object target, object[] args = null)
        {
            if (m == null) return;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static bool Send(Component c, string method, object arg)
        {
            var key = (c.GetType(), method);
            if (!sendCache.TryGetValue(key, out MethodInfo m)) sendCache[key] = m = Find(c.GetType(), method, 1);
            if (m == null) return false;
            Call(m, c, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        internal static bool Runs(Component c) => !c.destroyed && c.awoken && c.isEnabled && c.gameObject.activeInHierarchy;

        // Awake the first time the component is active, then OnEnable if it is enabled.
        internal static void Wake(Component c)
        {
            if (deferring || c.destroyed || !c.gameObject.activeInHierarchy || c.gameObject.isPrefab) return;
            if (!c.awoken) { c.awoken = true; Call(Msg(c).awake, c); }
            if (!c.destroyed && !c.onEnabled && c.isEnabled && c.gameObject.activeInHierarchy)
            {
                c.onEnabled = true;
                Call(Msg(c).onEnable, c);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (deferring || go.destroyed || !go.activeInHierarchy || go.isPrefab) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform ch in go.transform.children.ToArray()) Activate(ch.gameObject);
        }

        static void Disable(Component c)
        {
            if (!c.onEnabled || c.destroyed) return;
            c.onEnabled = false;
            Call(Msg(c).onDisable, c);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Disable(c);
            foreach (Transform ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
        }

        // After SetActive or SetParent: wakes or disables what changed; deactivation ends coroutines.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now)
            {
                Deactivate(go);
                foreach (Coroutine co in coroutines)
                    if (!co.owner.gameObject.activeInHierarchy) co.done = true;
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || !b.awoken) return;
            if (b._enabled) Wake(b);
            else Disable(b);
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform ch in go.transform.children) Gather(ch.gameObject, all);
        }

        // OnDisable then OnDestroy (for what woke), then the object and its children are gone.
        internal static void DestroyNow(Object o)
        {
            if (!o || o.dying) return;
            if (o is Transform t)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject '" + t.name + "' instead.");
                return;
            }
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Gather(go, all);
                foreach (GameObject g in all)
                {
                    g.dying = true;
                    foreach (Component c in g.components) c.dying = true;
                }
                foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) Disable(c);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && !c.destroyed) Call(Msg(c).onDestroy, c);
                go.transform.Detach();
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (o is Component c)
            {
                c.dying = true;
                Disable(c);
                if (c.awoken) Call(Msg(c).onDestroy, c);
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void FlushDestroys()
        {
            // Destroys asked for by OnDestroy are done in this frame too.
            for (int round = 0; round < 100; round++)
            {
                var due = new List<Object>();
                destroyQueue.RemoveAll(e => { if (e.time > Time.now + 1e-6) return false; due.Add(e.obj); return true; });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready(endOfFrame)) co.Step();
            }
        }
    }
}
