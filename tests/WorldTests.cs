/*
 * Tests of world behaviour: map event order, winning a level, tutorial steps, encrypted saves,
 * camera follow, menu exit, scenery, UI input and text encoding. Each test starts the game fresh
 * through TestGame.Start, usually opens a level, then advances frames and inspects Global.self,
 * PlayerDatas.self and the open panels. Kill removes the enemies that match a predicate through
 * EnemyScript.Remove. Near compares only the x and y of a vector within a tolerance.
 */
using System.Linq;
using Common;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static void Kill(System.Func<Transform, bool> which)
    {
        // The matches are copied with ToArray before any removal, so removals that change
        // Global.self.enemies do not disturb the enumeration.
        foreach (Transform e in Global.self.enemies.Where(which).ToArray()) e.GetComponent<EnemyScript>().Remove();
    }

    /// <summary>
    /// z is ignored here, so the camera test checks it separately.
    /// </summary>
    static void Near(float x, float y, Vector3 v, float tol = 0.05f) =>
        Assert.True(Mathf.Abs(v.x - x) < tol && Mathf.Abs(v.y - y) < tol, $"({v.x}, {v.y}) is not near ({x}, {y})");

    [Fact]
    public void MapEventsRunInOrderToTheNextLevel()
    {
        TestGame.Start();
        // Invulnerability for 1000 keeps the player alive through the many frames of spawning
        // below.
        TestGame.Level(1).DoInvulnerability(1000);
        Global g = Global.self;
        MapEvent[] ev = g.mapScript.GetComponents<MapEvent>();
        // Each MapEvent's enabled flag becomes one digit, in component order. "100000" means only
        // the first of the six events is active.
        string On() => string.Concat(ev.Select(e => e.enabled ? "1" : "0"));
        int Count(EnemyName n) => g.enemies.Count(e => e.GetComponent<EnemyScript>().enemyName == n);
        Assert.Equal("100000", On());
        TestGame.Frames(30);
        // After 30 frames the first event has spawned 3 enemies and passed control to the second.
        Assert.Equal(3, g.enemies.Count);
        Assert.Equal("010000", On());
        TestGame.Frames(120);   // the loop's first wave also opens the count gate, and the loop goes on
        Assert.Equal(4, g.enemies.Count);
        Assert.Equal("011000", On());
        TestGame.Frames(900);   // capped at maxEnemyCount pistols; 5 enemies hold the gate (at most 1)
        Assert.Equal(2, Count(EnemyName.pistol));
        Assert.Equal("011000", On());
        Transform keep = g.enemies[0];
        Kill(e => e != keep);
        TestGame.Frames(90);    // one left opens the gate, then stop loop ends the loop; the boss waits
        Assert.Equal("000010", On());
        // The pistol count is recorded here so the check below shows that no more pistols spawn
        // once the loop has ended.
        int pistols = Count(EnemyName.pistol);
        TestGame.Frames(600);
        Assert.Equal(1, Count(EnemyName.bossRomb));
        Assert.Equal(pistols, Count(EnemyName.pistol));
        Assert.Equal("000010", On());
        // Removing the boss enables the last event. 150 frames later it has moved play to level 2
        // on Map_2_3.
        Kill(e => e.GetComponent<EnemyScript>().enemyName == EnemyName.bossRomb);
        TestGame.Frames(60);
        Assert.Equal("000001", On());
        TestGame.Frames(150);
        Assert.Equal(2, g.curLevelCount);
        Assert.Equal("Map_2_3", g.mapScript.name);
    }

    [Fact]
    public void WinFragOpensNextDialogAndPastTheLastLevelTheMenuComesBack()
    {
        TestGame.Start();
        TestGame.Level(99);
        Global.self.awardMultipleRatio = 0;
        // Holding the axis down for 60 frames moves the player onto the exit. After release, one
        // more frame gives a status with no player and the next-level dialog open.
        TestGame.Run("axis 0 -1");
        TestGame.Frames(60);
        TestGame.Run("axis 0 0");
        string s = TestGame.Frames(1);
        Assert.Contains("level=99 passed=99 player=none enemies=0 powerups=0", s);
        Assert.EndsWith("panels=PnlConfirmDialogNext", s);
        PlayerDatas d = PlayerDatas.self;
        // A fresh save holds 10 hearts, 10 weapons and 10 bullets, so a total above 30 shows the
        // win added awards.
        Assert.True(d.GetCount(AwardType.heart) + d.GetCount(AwardType.weapon) + d.GetCount(AwardType.bullet) > 30);
        TestGame.Run("click PnlConfirmDialogNext OnClickNext");
        s = TestGame.Frames(60);
        // Passing level 99 moves level and passed on to 100 and returns to the menu map with
        // PnlLevel open.
        Assert.Contains("map=Map_Menu level=100 passed=100 player=none", s);
        Assert.EndsWith("panels=PnlLevel", s);
    }

    [Fact]
    public void TutorialGoesThroughItsStepsToGo()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(0);
        var guide = (PnlGuideLogic)UIManager.self.GetUILogic(UILogicGlobalEnum.PnlGuideLogic);
        var fight = (PnlFightLogic)UIManager.self.GetUILogic(UILogicGlobalEnum.PnlFight);
        // Step asserts that the tip is shown and, when an enemy name is given, that exactly three
        // enemies with that clone name exist.
        void Step(GameObject tip, string enemy)
        {
            Assert.True(tip.activeSelf, tip.name);
            if (enemy != null) Assert.Equal(new[] { enemy, enemy, enemy }, Global.self.enemies.Select(e => e.name));
        }
        Step(guide.NegoMoveTipsGo, null);
        // The attack button stays hidden until the move step is done.
        Assert.False(fight.BtnAttackGo.activeSelf);
        TestGame.Run("axis 1 0");
        TestGame.Frames(40);
        TestGame.Run("axis 0 0");
        Step(guide.NegoAttackTipsGo, "Enemy-Bounce-L-1-Tips(Clone)");
        Assert.True(fight.BtnAttackGo.activeSelf);
        // Clearing every enemy, then waiting 40 frames, moves the tutorial on to its next step and
        // wave.
        Kill(e => true);
        TestGame.Frames(40);
        Step(guide.NegoBulletTipsGo, "Enemy-Bounce-L-2-Tips(Clone)");
        // Firing a bullet shows the item-attack tip.
        TestGame.Run("click PnlFight OnClickBullet");
        TestGame.Frames(1);
        Step(guide.NegoItemAttackGo, null);
        Kill(e => true);
        TestGame.Frames(40);
        Step(guide.NegoWeaponTipsGo, "Enemy-Bounce-L-8-Tips(Clone)");
        TestGame.Run("click PnlFight OnClickWeapon");
        TestGame.Frames(1);
        Step(guide.NegoItemAttackGo, null);
        Kill(e => true);
        TestGame.Frames(40);
        Step(guide.NegoStarTipsGo, null);
        // Moving the player to (0, -3) replaces the star tip with the go tip and shows the speed
        // button.
        p.transform.position = new Vector3(0, -3, 0);
        TestGame.Frames(1);
        Step(guide.NegoGoTipsGo, null);
        Assert.False(guide.NegoStarTipsGo.activeSelf);
        Assert.True(fight.BtnSpeedGo.activeSelf);
    }

    [Fact]
    public void SavedDataIsEncryptedSurvivesARestartAndRefusesBadChanges()
    {
        TestGame.Start();
        PlayerDatas d = PlayerDatas.self;
        // From the fresh 10/10/10, adding 5 hearts and removing 10 bullets gives hearts 15,
        // weapons 10, bullets 0.
        d.AddItem(AwardType.heart, 5);
        d.SubItem(AwardType.bullet, 10);
        Global.self.setLevelCount(3);
        string saved = PlayerPrefs.GetString("PLAYER_DATAS");
        // Three invalid calls follow: removing a bullet when none remain, and using
        // AwardType.count and AwardType.none. Each logs one "Error: " line, none logs an OnUse,
        // and the saved string does not change.
        string log = TestGame.Logs(() => { d.SubItem(AwardType.bullet); d.AddItem(AwardType.count); d.SubItem(AwardType.none); });
        Assert.Equal(3, log.Split('\n').Count(l => l.StartsWith("Error: ")));
        Assert.DoesNotContain("OnUse", log);
        Assert.Equal(saved, PlayerPrefs.GetString("PLAYER_DATAS"));
        Assert.Equal(new long[] { 15, 10, 0 }, d.itemDatasList);
        // The stored string does not contain the JSON field name, and Utils.Decrypt turns it back
        // into the plain JSON.
        Assert.DoesNotContain("itemDatasList", saved);
        Assert.Equal("{\"itemDatasList\":[15,10,0]}", Utils.Decrypt(saved));
        TestGame.Start(keepSave: true);
        // After a restart that keeps the save, the menu shows level -1, passed 3 from
        // setLevelCount, and the same item counts.
        Assert.Contains("level=-1 passed=3 player=none enemies=0 powerups=0 items=h15/w10/b0", GameHost.Status());
    }

    [Fact]
    public void CameraFollowsWithinLimitsLeansToNearestCenterAndShakesOnAHit()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        p.DoInvulnerability(1000);
        Global g = Global.self;
        Transform cam = g.cameras;
        p.transform.position = new Vector3(4, 2, 0);
        TestGame.Frames(120);
        Near(2, 1, cam.position);   // halfway to the CameraCenter at (0, 0)
        Transform c = new GameObject("C").transform;
        c.position = new Vector3(6, 2, 0);
        // A second center at (6, 2) is nearer the player at (4, 2), so the camera settles midway
        // between them, at (5, 2).
        g.mapScript.cameraCenter = g.mapScript.cameraCenter.Append(c).ToArray();
        TestGame.Frames(120);
        Near(5, 2, cam.position);
        // An x limit of -1 to 1 clamps the camera's x from 5 down to 1, and y stays at 2.
        g.mapScript.cameraXLimit = new Vector2(-1, 1);
        TestGame.Frames(120);
        Near(1, 2, cam.position);
        Assert.Equal(-10, cam.position.z);
        p.DoInvulnerability(0);
        // After a hit, the camera's largest distance from its rest point (1, 2) over 30 frames
        // must exceed 0.1.
        p.DoDamage(1);
        float shake = 0;
        for (int i = 0; i < 30; i++) { TestGame.Frames(1); shake = Mathf.Max(shake, Vector2.Distance(cam.position, new Vector2(1, 2))); }
        Assert.True(shake > 0.1f, "shake " + shake);
    }

    [Fact]
    public void ExitFromTheMenuQuitsAndSaves()
    {
        TestGame.Start();
        Global.self.passedLevelCount = 4;
        TestGame.Run("click PnlMain OnClickExit");
        Assert.True(Engine.quit);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelCount"));
    }

    [Fact]
    public void SceneryMovesLaysCellsAndDestroysEffects()
    {
        TestGame.Start();
        TestGame.Level(0);
        Transform map = Global.self.mapScript.transform;
        MapAsyncLoadObjs walls = map.GetComponentInChildren<MapAsyncLoadObjs>();
        // The walls get one child per posList entry, each at that local position, and index 7 is
        // spot-checked.
        Assert.Equal(walls.posList.Length, walls.transform.childCount);
        Assert.Equal(walls.posList[7], walls.transform.GetChild(7).localPosition);
        Transform ball = map.GetComponentInChildren<MoveBall>().transform;
        Assert.Equal(1, ball.childCount);   // its waypoints are taken out
        // The ball's x is sampled 25 times, 60 frames apart.
        var xs = Enumerable.Range(0, 25).Select(_ => { TestGame.Frames(60); return ball.localPosition.x; }).ToList();
        int far = xs.IndexOf(xs.Max());   // out to the waypoint at x -2, back to the one at -7
        Assert.True(xs[far] > -4 && xs.Skip(far).Min() < -5.5f, string.Join(" ", xs));
        // The Hit effect is still alive after 25 frames and destroyed by 35. Unity's == reports a
        // destroyed object as null.
        GameObject fx = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Effect/Hit"));
        TestGame.Frames(25);
        Assert.True(fx != null);
        TestGame.Frames(10);
        Assert.True(fx == null);
    }

    [Fact]
    public void UIEventListenerAndUIFollowTarget()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        p.DoInvulnerability(1000);
        // Holding BtnSpeedGo doubles acceleration from 1000 to 2000, and release restores it.
        TestGame.Run("press PnlFight BtnSpeedGo");
        Assert.Equal(2000, p.acceleration);
        TestGame.Run("release");
        Assert.Equal(1000, p.acceleration);
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        // The joystick is held at an offset of 100 to the right.
        TestGame.Run("press PnlFight MoveJoyStickGo 100 0");
        TestGame.Frames(30);
        Assert.True(body.velocity.x > 4.9f);   // pushed each frame while held
        TestGame.Run("release");
        TestGame.Frames(60);
        // Sixty frames after release, the velocity has fallen below 1.
        Assert.True(body.velocity.x < 1);
        Transform pu = Global.self.CreatePowerupInPos(new Vector3(5, 3, 0));
        Transform label = pu.GetComponentInChildren<UIFollowTarget>().transform;
        for (int i = 0; i < 2; i++)
        {
            TestGame.Frames(1);
            // The label's local position should be the power-up's screen point shifted by (640,
            // 360). This is checked at two positions as the power-up moves.
            Vector3 want = Camera.main.WorldToScreenPoint(pu.position) - new Vector3(640, 360);
            Near(want.x, want.y, label.localPosition, 0.01f);
            pu.position += new Vector3(-1, 0.5f, 0);
        }
    }

    [Fact]
    public void Base64RoundTripsAndUTF8ReplacesUnpairedSurrogates()
    {
        // The encoding is checked both ways. Input that is not valid Base64, such as "abc", comes
        // back unchanged.
        Assert.Equal("aMOpIOS4lg==", Base64.EncodeBase64("hé 世"));
        Assert.Equal("hé 世", Base64.DecodeBase64("aMOpIOS4lg=="));
        Assert.Equal("abc", Base64.DecodeBase64("abc"));
        Assert.Equal("a\uFFFDb\u4E16", UTF8Code.UTF8String("a\uD800b\u4E16"));
    }
}
