using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the host's scene afresh for a test, as a restart of the game does, and drives it.
static class TestGame
{
    public static void Start(bool keepSave = false)
    {
        if (!keepSave) PlayerPrefs.DeleteAll();
        typeof(PlayerDatas).GetField("_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(1);
        GameHost.Start();
        Frames(30);
    }

    public static string Run(string line) => GameHost.Run(line);

    public static string Frames(int n) => GameHost.Run("frames " + n);

    // Opens a level from the menu through PnlMain and PnlLevel, and waits for its player.
    public static PlayerScript Level(int index)
    {
        Global.self.passedLevelCount = Math.Max(Global.self.passedLevelCount, index);
        Run("click PnlMain OnClickStart");
        Run("click PnlLevel OnClickLevel " + index);
        Frames(60);
        return Global.self.playerInstance.GetComponent<PlayerScript>();
    }

    // The Debug.Log lines written while the action runs.
    public static string Logs(Action action)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }
}
