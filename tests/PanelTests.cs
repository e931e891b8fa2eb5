/*
 * Drives the menu and fight panels through TestGame.Run commands such as press, release and click,
 * each naming a panel and a handler, then checks the status string TestGame returns. That string
 * names the map, level, item counts and open panels. The tests cover power-up draws and pickups,
 * level select, the attack and joystick controls, item buttons, the dead and ad dialogs, and the
 * level-end award.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    static Global G => Global.self;
    static PlayerDatas D => PlayerDatas.self;

    // Two hits a second apart (past the invulnerability) kill the player.
    static string Kill(PlayerScript p)
    {
        TestGame.Frames(61);
        p.DoDamage(0);
        TestGame.Frames(61);
        p.DoDamage(0);
        return TestGame.Frames(1);
    }

    [Fact]
    public void PowerUpsDrawOpenIdsAndPickupGivesThatPrefab()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        var drawn = new List<PowerUpScript>();
        for (int i = 0; i < 20; i++)
            drawn.Add(G.CreatePowerupInPos(new Vector3(-5, 0, 0)).GetComponent<PowerUpScript>());
        TestGame.Frames(1);
        // Twenty draws at (-5, 0) must between them give exactly the ids 1 and 2 for both weapons
        // and bullets on level 1, so no other id is drawn there.
        Assert.Equal(new[] { 1, 2 }, drawn.Where(d => d.isRandomWeapon).Select(d => d.randomWeaponIndex).Distinct().OrderBy(i => i));
        Assert.Equal(new[] { 1, 2 }, drawn.Where(d => !d.isRandomWeapon).Select(d => d.randomBulletIndex).Distinct().OrderBy(i => i));

        PowerUpScript bullet = drawn.First(d => !d.isRandomWeapon && d.randomBulletIndex == 2);
        bullet.transform.position = p.transform.position;
        TestGame.Frames(1);
        // Assert.Same needs the very prefab object loaded from allBullets[2].path in both the
        // changer's current bullet and the weapon's bullet.
        Object shot = Resources.Load<Object>(InfoBullet.allBullets[2].path);
        Assert.Same(shot, p.GetComponent<PlayerWeaponChanger>().currentBullet);
        Assert.Same(shot, p.GetComponent<PlayerWeapon>().bulletObject);

        drawn.First(d => d.isRandomWeapon && d.randomWeaponIndex == 2).transform.position = p.transform.position;
        TestGame.Frames(1);
        PlayerWeapon laser = Resources.Load<GameObject>(InfoWeapon.allWeapons[2].path).GetComponent<PlayerWeapon>();
        // Picking up weapon id 2 replaces the PlayerWeapon with a PlayerWeapon_Laser that carries
        // the laser prefab's bullet.
        Assert.IsType<PlayerWeapon_Laser>(p.GetComponent<PlayerWeapon>());
        Assert.Same(laser.bulletObject, p.GetComponent<PlayerWeapon>().bulletObject);
    }

    [Fact]
    public void LevelSelectStartsOnlyOpenLevels()
    {
        TestGame.Start();
        G.passedLevelCount = 1;
        TestGame.Run("click PnlMain OnClickStart");
        // With one level passed, level 2 is refused, and with 100 passed, level 100 is refused
        // too. Sixty frames later the menu map and level -1 remain and the camera is unlocked.
        TestGame.Run("click PnlLevel OnClickLevel 2");
        G.passedLevelCount = 100;
        TestGame.Run("click PnlLevel OnClickLevel 100");
        string status = TestGame.Frames(60);
        Assert.EndsWith("panels=PnlLevel", status);
        Assert.Contains("map=Map_Menu level=-1", status);
        Assert.False(G.lockCamera);

        status = TestGame.Run("click PnlLevel OnClickLevel 1") + TestGame.Frames(60);
        // Selecting level 1 loads Map_2_2, so map numbers run one above the level, as the
        // level-end test also checks.
        Assert.Contains("map=Map_2_2 level=1", status);
        Assert.EndsWith("panels=PnlFight", status);
        Assert.True(G.playerInstance != null && G.lockCamera);
    }

    [Fact]
    public void AttackShootsNearestEnemyAndJoystickMoves()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        EnemyScript far = G.CreateEnemy(Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-8-Tips"), new Vector2(-4, 0)).GetComponent<EnemyScript>();
        EnemyScript near = G.CreateEnemy(Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-1-Tips"), new Vector2(2, 0)).GetComponent<EnemyScript>();
        TestGame.Frames(40);
        TestGame.Run("press PnlFight BtnAttackGo");
        TestGame.Frames(10);
        TestGame.Run("release");
        TestGame.Frames(30);
        // Ten frames of attack kill near at (2, 0) while far at (-4, 0) keeps 8, so the attack
        // aims at the nearest enemy; the null check covers near already being destroyed.
        Assert.True(near == null || near.IsDead());
        Assert.Equal(8, far.health);

        Vector3 start = p.transform.position;
        // A joystick offset of (-100, 100) moves the player up and left, by more than 0.5 on each
        // axis in 20 frames.
        TestGame.Run("press PnlFight MoveJoyStickGo -100 100");
        TestGame.Frames(20);
        TestGame.Run("release");
        Assert.True(p.transform.position.x < start.x - 0.5f && p.transform.position.y > start.y + 0.5f);
    }

    [Fact]
    public void ItemButtonsSpendOneForAPowerUpAndNoneAtZero()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        var fight = (PnlFightLogic)UIManager.self.GetUILogic(UILogicGlobalEnum.PnlFight);
        int n = G.powerups.Count;
        TestGame.Run("click PnlFight OnClickBullet");
        TestGame.Run("click PnlFight OnClickWeapon");
        // The two counts at 9 and the matching panel texts show that each button spent one of its
        // item.
        Assert.Equal(new long[] { 10, 9, 9 }, D.itemDatasList);
        Assert.Equal(("9", "9"), (fight.TextBulletNum.text, fight.TextWeaponNum.text));
        // The new power-ups are appended after the existing n, bullet first and then weapon, and
        // the bullet one lies within 1.01 of the player.
        Assert.IsType<PowerUpRandomAllBullet>(G.powerups[n].GetComponent<PowerUpScript>());
        Assert.IsType<PowerUpRandomAllWeapon>(G.powerups[n + 1].GetComponent<PowerUpScript>());
        Assert.True(Vector2.Distance(G.powerups[n].position, p.transform.position) < 1.01f);

        D.SubItem(AwardType.bullet, 9);
        Assert.Equal("0", fight.TextBulletNum.text);
        // At zero the button spends nothing and adds no power-up, so the count stays at 0 and the
        // list at n + 2.
        TestGame.Run("click PnlFight OnClickBullet");
        Assert.Equal(0, D.GetCount(AwardType.bullet));
        Assert.Equal(n + 2, G.powerups.Count);
    }

    [Fact]
    public void DeadDialogRevivesWithAHeartOrGivesUpToTheMenu()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        p.transform.position = new Vector3(2, 1, 0);
        Assert.EndsWith("panels=PnlConfirmDialogDead", Kill(p));
        // PlayerScript.deadPosition records where the player died, within 0.5 of (2, 1).
        Assert.True(Vector2.Distance(PlayerScript.deadPosition, new Vector2(2, 1)) < 0.5f);

        // Revive costs one heart (h9), returns to the fight panel, and places the new player at
        // the death spot with the camera lock and power-up updates back on.
        string status = TestGame.Run("click PnlConfirmDialogDead OnClickRevive");
        Assert.Contains("items=h9/", status);
        Assert.EndsWith("panels=PnlFight", status);
        p = G.playerInstance.GetComponent<PlayerScript>();
        Assert.Equal(PlayerScript.deadPosition, p.transform.position);
        Assert.True(G.lockCamera && G.mapScript.isUpdatePowerup);
        // A hit straight after revive drops no heart.
        p.DoDamage(0);
        Assert.True(G._heart == null);

        Assert.EndsWith("panels=PnlConfirmDialogDead", Kill(p));
        // Cancel returns to the menu map and the level panel without spending a heart.
        status = TestGame.Run("click PnlConfirmDialogDead OnClickCancel") + TestGame.Frames(60);
        Assert.Contains("map=Map_Menu", status);
        Assert.Contains("items=h9/", status);
        Assert.EndsWith("panels=PnlLevel", status);
    }

    [Fact]
    public void AdDialogRevivesWithoutAHeart()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        // With no hearts, death opens the ad dialog, and playing the ad revives at the death spot
        // while hearts stay at 0.
        D.SubItem(AwardType.heart, 10);
        Assert.EndsWith("panels=PnlConfirmDialogLogicDeadPlayAd", Kill(p));
        string status = TestGame.Run("click PnlConfirmDialogLogicDeadPlayAd OnClickPlayAd");
        Assert.Contains("items=h0/", status);
        Assert.EndsWith("panels=PnlFight", status);
        Assert.Equal(PlayerScript.deadPosition, G.playerInstance.position);
    }

    [Fact]
    public void LevelEndGrantsTheShownAwardAndLoadsTheNextLevel()
    {
        TestGame.Start();
        TestGame.Level(1);
        // Round one, with ratio 0, expects the plain next dialog and award multiple 1; round two,
        // with ratio 1, expects the award-ad dialog and multiple 2.
        foreach ((float ratio, UILogicGlobalEnum id, int multiple) in new[] {
            (0f, UILogicGlobalEnum.PnlConfirmDialogNext, 1), (1f, UILogicGlobalEnum.PnlConfirmDialogNextAwardAd, 2) })
        {
            int level = G.curLevelCount + 1;
            G.awardMultipleRatio = ratio;
            long[] before = D.itemDatasList.ToArray();
            // Putting the player on the WinFrag object ends the level within two frames.
            G.playerInstance.position = GameObject.FindGameObjectWithTag("WinFrag").transform.position;
            TestGame.Frames(2);
            var next = (PnlConfirmDialogLogicNext)UIManager.self.GetUILogic(id);
            // Single requires exactly one of the three item counts to change. With multiple 2, a
            // gain of 4 passes (base 2, even), while a gain of 3 fails.
            int k = Enumerable.Range(0, 3).Single(i => D.itemDatasList[i] != before[i]);
            long num = D.itemDatasList[k] - before[k];
            Assert.Equal(InfoAward.info[(AwardType)k].describe + "x" + num, next.TextAward.text);
            Assert.InRange(num / multiple, 1, 3);
            Assert.Equal(0, num % multiple);

            // Next loads the following level: from level 1 it loads level 2 on Map_2_3, then level
            // 3 on Map_2_4.
            string status = TestGame.Run("click " + id + " OnClickNext") + TestGame.Frames(60);
            Assert.Contains("map=Map_2_" + (level + 1) + " level=" + level, status);
            Assert.EndsWith("panels=PnlFight", status);
            Assert.True(G.playerInstance != null && G.lockCamera);
        }
    }
}
