// Stand-in for the Unity engine (not rebuilt): Time, advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
