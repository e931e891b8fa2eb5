// Stand-in for the Unity engine (not rebuilt): coroutines, their yield instructions, and Resources.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Loading is immediate; a coroutine yielding it goes on in the next frame.
    public class ResourceRequest : YieldInstruction
    {
        public Object asset { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object wait;
        double resumeAt;
        int stepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Step()
        {
            stepFrame = World.frame;
            try { done = !routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); done = true; }
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds w) resumeAt = Time.now + w.seconds;
        }

        // WaitForEndOfFrame at the end of this frame; anything else from the next frame on: null
        // and ResourceRequest at once, WaitForSeconds when its time came, a Coroutine when it ended.
        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || stepFrame >= World.frame) return false;
            if (wait is WaitForSeconds) return Time.now >= resumeAt - 1e-6;
            if (wait is Coroutine c) return c.done;
            return true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        // For a component type, that component of the registered prefab.
        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !World.resources.TryGetValue(path, out Object o) || !o) return null;
            if (o is T t) return t;
            return o is GameObject go ? go.GetComponent<T>() : null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
    }
}
