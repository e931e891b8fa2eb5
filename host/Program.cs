// The Unity player's part: loads the scene, then runs frames and feeds input from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>
    /// The object the last "press" hit and the pointer data made for it. "release" sends pointer-up
    /// to this same object with this same data, then sets pressed back to null. A null value means
    /// nothing is held.
    /// </summary>
    static GameObject pressed;
    static PointerEventData pressData;

    /// <summary>
    /// Reads commands one line at a time until input ends or Engine.quit is set. Each reply is
    /// written followed by the status line. If input runs out while the engine is still running,
    /// Application.Quit is called at the end.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
        if (!Engine.quit)
            Application.Quit();
    }

    public static void Start()
    {
        // Clearing the held press before the scene is built means a "release" after Start finds no
        // object to send pointer-up to.
        pressed = null;
        Engine.LoadScene(Scene.Build);
    }

    public static string Run(string line)
    {
        string msg;
        // RemoveEmptyEntries lets repeated spaces pass, so "frames  10" still splits into two
        // words.
        try { msg = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
        catch (Exception e) { msg = "error: " + e.GetBaseException().Message; }
        // A null result from Command means success, so only the status line is sent back.
        return msg == null ? Status() : msg + "\n" + Status();
    }

    static string Command(string[] a)
    {
        if (a.Length == 0) return null;
        // Each case's when clause checks the word count. A known word with the wrong count, or
        // "frames" with a count that is not an integer, falls through to "unknown command".
        switch (a[0])
        {
            case "frames" when a.Length == 2 && int.TryParse(a[1], out int n):
                // "frames 10" steps ten frames and stops early once a frame sets Engine.quit. A
                // count of zero or less steps no frames.
                for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
                return null;
            case "axis" when a.Length == 3:
                Input.SetAxisRaw("Horizontal", Num(a[1]));
                Input.SetAxisRaw("Vertical", Num(a[2]));
                return null;
            case "press" when a.Length == 3 || a.Length == 5:
                return Press(a);
            case "release" when a.Length == 1:
                if (pressed == null) return "nothing is pressed";
                // Pointer-up goes to every MonoBehaviour on the pressed object that implements
                // IPointerUpHandler, the same set Press sent pointer-down to.
                foreach (IPointerUpHandler h in pressed.GetComponents<MonoBehaviour>().OfType<IPointerUpHandler>())
                    h.OnPointerUp(pressData);
                Input.SetButton("Fire1", false);
                pressed = null;
                return null;
            case "click" when a.Length == 3 || a.Length == 4:
                return Click(a);
            case "quit" when a.Length == 1:
                Application.Quit();
                return null;
        }
        return "unknown command: " + string.Join(" ", a);
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" parses the same in any locale. Bad text throws,
    /// and Run turns that into an error reply.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static UILogicBase Panel(string name, out string error)
    {
        error = null;
        // TryParse would also accept numeric text. Requiring id.ToString() to equal the input
        // refuses the numeric form of a defined member, because that prints back as the member
        // name.
        if (!Enum.TryParse(name, out UILogicGlobalEnum id) || id.ToString() != name) { error = "no panel named " + name; return null; }
        UILogicBase panel = UIManager.self.GetUILogic(id);
        if (panel == null) error = name + " is not open";
        return panel;
    }

    /// <summary>
    /// Handles "press Panel field [dx dy]". The field's world position plus the optional offset
    /// becomes both the mouse position and the pointer position. Fire1 is held down and the object
    /// is recorded for "release". A later press replaces the recorded object and data.
    /// </summary>
    static string Press(string[] a)
    {
        UILogicBase panel = Panel(a[1], out string error);
        if (panel == null) return error;
        FieldInfo f = panel.GetType().GetField(a[2]);
        // GetField finds only public fields. If the field is null, go.transform throws, and the
        // caller reports that as an error.
        if (f == null || f.FieldType != typeof(GameObject)) return a[1] + " has no GameObject field " + a[2];
        GameObject go = (GameObject)f.GetValue(panel);
        Vector3 p = go.transform.position;
        if (a.Length == 5) p += new Vector3(Num(a[3]), Num(a[4]), 0);
        Input.mousePosition = p;
        Input.SetButton("Fire1", true);
        pressed = go;
        pressData = new PointerEventData(EventSystem.current) { position = p };
        foreach (IPointerDownHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>())
            h.OnPointerDown(pressData);
        return null;
    }

    /// <summary>
    /// Handles "click Panel name [int]". Public methods with that name are tried in turn. One with
    /// no parameters is invoked when no argument is given, and one with a single int parameter is
    /// invoked when an integer argument is given. If neither matches, a Button field of that name
    /// has its onClick invoked, but only when there is no argument.
    /// </summary>
    static string Click(string[] a)
    {
        UILogicBase panel = Panel(a[1], out string error);
        if (panel == null) return error;
        foreach (MethodInfo m in panel.GetType().GetMethods().Where(m => m.Name == a[2]))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0 && a.Length == 3) { m.Invoke(panel, null); return null; }
            if (ps.Length == 1 && ps[0].ParameterType == typeof(int) && a.Length == 4 && int.TryParse(a[3], out int arg))
            { m.Invoke(panel, new object[] { arg }); return null; }
        }
        if (panel.GetType().GetField(a[2])?.GetValue(panel) is Button button && a.Length == 3)
        { button.onClick.Invoke(); return null; }
        return a[1] + " has no button " + string.Join(" ", a.Skip(2));
    }

    public static string Status()
    {
        Global g = Global.self;
        if (g == null) return "no scene";
        // Positions are shown to one decimal in the invariant culture, so for example 2.36 is
        // shown as "2.4".
        string F(float v) => v.ToString("0.0", CultureInfo.InvariantCulture);
        Transform p = g.playerInstance;
        string player = p == null ? "none" : "(" + F(p.position.x) + "," + F(p.position.y) + ")";
        string weapon = "none", bullet = "none";
        if (p != null)
        {
            // The filter uses Unity's null check, which is true for destroyed components. The last
            // weapon component that has not been destroyed is the one reported.
            PlayerWeapon w = p.GetComponents<PlayerWeapon>().LastOrDefault(c => c != null);
            if (w != null) weapon = w.GetType().Name + "/" + (w.bulletObject == null ? "none" : w.bulletObject.name);
            UnityEngine.Object b = p.GetComponent<PlayerWeaponChanger>().currentBullet;
            if (b != null) bullet = b.name;
        }
        PlayerDatas d = PlayerDatas.self;
        // Lists, in enum order, every panel id that has an open panel. An empty list is shown as
        // "none".
        string panels = string.Join(",", Enum.GetValues<UILogicGlobalEnum>().Where(id => UIManager.self.GetUILogic(id) != null));
        return "map=" + (g.mapScript == null ? "none" : g.mapScript.name) + " level=" + g.curLevelCount +
            " passed=" + g.passedLevelCount + " player=" + player + " enemies=" + g.enemies.Count +
            " powerups=" + g.powerups.Count + " items=h" + d.GetCount(AwardType.heart) + "/w" + d.GetCount(AwardType.weapon) +
            "/b" + d.GetCount(AwardType.bullet) + " weapon=" + weapon + " bullet=" + bullet +
            " panels=" + (panels == "" ? "none" : panels);
    }
}
