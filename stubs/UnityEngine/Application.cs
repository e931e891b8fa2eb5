// Stand-in for the Unity engine (not rebuilt): Application.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // OnApplicationQuit on every live behaviour, then Engine.quit tells the host to stop.
        public static void Quit()
        {
            foreach (GameObject go in World.objects.ToArray())
                if (!go.destroyed && !go.isPrefab)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed) World.Call(World.Msg(c).onQuit, c);
            Engine.quit = true;
        }
    }
}
