/*
 * Each test starts a fresh game with TestGame.Start and loads a level through TestGame.Level. It
 * then advances the game with TestGame.Frames, sends input through TestGame.Run, and asserts on
 * players, enemies, bullets and Global's lists of enemies and power-ups. The helpers spawn enemies
 * through Global.self.CreateEnemy, set an enemy prefab's initialMove to zero, and instantiate
 * bullet prefabs moving along x. Frame counts stand for time at 60 a second: the laser test pairs
 * 30 frames with half a second of 5-a-second damage. Most tests wait 31 frames after spawning an
 * enemy before acting on it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Move, attack, special bullets and the laser, enemy weapons, power-ups, hit and death, through the host's scene.
public class CombatTests
{
    /// <summary>
    /// Spawns the named prefab from Prefabs/Enemy at (x, y) through Global.self.CreateEnemy and
    /// returns its EnemyScript; the tests expect the default prefab to start at 8 health.
    /// </summary>
    static EnemyScript Foe(float x, float y, string name = "Enemy-Bounce-L-8-Tips") =>
        Global.self.CreateEnemy(Resources.Load("Prefabs/Enemy/" + name), new Vector2(x, y)).GetComponent<EnemyScript>();

    // Enemies of this kind stay where they are placed (no start push).
    static void Still(string name = "Enemy-Bounce-L-8-Tips") =>
        Resources.Load<GameObject>("Prefabs/Enemy/" + name).GetComponent<EnemyScript>().initialMove = 0;

    /// <summary>
    /// Instantiates a bullet at (x, y) moving along x at vx. Without a prefab, the path is built
    /// from the type name minus its first six characters, so PlayerSniperBullet loads
    /// Prefabs/PlayerBullet/SniperBullet. EnemyBullet shots pass their prefab, so that path is
    /// never built for them.
    /// </summary>
    static T Shot<T>(float x, float y, float vx, Object prefab = null) where T : Component
    {
        var b = (GameObject)Object.Instantiate(prefab ?? Resources.Load("Prefabs/PlayerBullet/" + typeof(T).Name.Substring(6)));
        b.transform.position = new Vector3(x, y);
        b.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
        return b.GetComponent<T>();
    }

    /// <summary>
    /// Compares exact types, so subclasses such as PlayerSniperBullet are left out and only plain
    /// PlayerBullet objects are counted.
    /// </summary>
    static int Standard() => Object.FindObjectsOfType<PlayerBullet>().Count(b => b.GetType() == typeof(PlayerBullet));

    /// <summary>
    /// True when the bullet's direction lies within about 8 degrees of the line to the target,
    /// since the cosine of 8.1 degrees is 0.99.
    /// </summary>
    static bool Aims(Component b, Component at) => Vector2.Dot(b.GetComponent<Rigidbody2D>().velocity.normalized,
        ((Vector2)(at.transform.position - b.transform.position)).normalized) > 0.99f;

    [Fact]
    public void KeyboardAxesMoveThePlayerWithinMaxSpeed()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(0);
        TestGame.Run("axis 1 1");
        TestGame.Frames(30);

        // After half a second of input (1, 1), the speed equals maxSpeed to three places, so
        // diagonal input is not faster than maxSpeed.
        Assert.Equal(p.maxSpeed, p.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Assert.True(p.transform.position.x > 1 && p.transform.position.y > 1);
    }

    [Fact]
    public void AttackHitsKillsWithPopAndDropsPowerUp()
    {
        TestGame.Start();
        TestGame.Level(11).DoInvulnerability(100);
        Global.self.enemyGeneratePowerupRatio = 1;   // past level 10 the drop ratio is Global's
        Still("Enemy-Bounce-L-2-Tips");
        EnemyScript e = Foe(0, -4, "Enemy-Bounce-L-2-Tips");
        Transform t = e.transform;
        // Waits out the enemy's grow-in before attacking, as the other tests do.
        TestGame.Frames(31);
        TestGame.Run("press PnlFight BtnAttackGo");
        // Under held attack, one point of health is gone by frame 14 and the enemy is dead by
        // frame 28.
        TestGame.Frames(14);
        Assert.Equal(1, e.health);
        TestGame.Frames(14);
        TestGame.Run("release");

        Assert.True(e.IsDead());
        // The Death effect appears where the enemy stood. Thirty-one frames later the enemy object
        // is gone, its transform has left Global.self.enemies, and, with the drop ratio at 1, a
        // power-up sits at that spot.
        Assert.Equal(t.position, GameObject.Find("Death(Clone)").transform.position);
        TestGame.Frames(31);
        Assert.True(e == null);
        Assert.DoesNotContain(t, Global.self.enemies);
        Assert.Contains(Global.self.powerups, u => u.position == t.position);
    }

    [Fact]
    public void TutorialWallsDoNotHurtAndKillsDropNothing()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(0);
        EnemyScript e = Foe(-3, 0);
        p.transform.position = new Vector3(8.2f, 0);   // into the right wall
        TestGame.Frames(31);
        e.DoDamage(8);
        TestGame.Frames(40);

        // On level 0, touching the wall leaves the player at scale 1 with no heart, unlike the
        // level 1 hit test, and the enemy killed by DoDamage(8) drops no power-up.
        Assert.Equal(1, p.transform.localScale.x, 2);
        Assert.True(Global.self._heart == null);
        Assert.True(e == null);
        Assert.Empty(Global.self.powerups);
    }

    [Fact]
    public void BulletsPassBounceSplitDefendAndExplode()
    {
        TestGame.Start();
        TestGame.Level(0);
        Still();
        // a and b sit on y = 2, so one rightward shot from (1, 2) crosses both; near, far and
        // walled sit around the rocket's line at y = 0.
        EnemyScript a = Foe(3, 2), b = Foe(5, 2), m = Foe(3, -2), near = Foe(7.8f, 1), far = Foe(7, -1.2f), walled = Foe(10.2f, 0);
        TestGame.Frames(31);

        var sniper = Shot<PlayerSniperBullet>(1, 2, 10);
        sniper.damage = 1;
        // With damage 1, the sniper bullet passes through both enemies, taking each from 8 to 7,
        // and is gone within 50 frames.
        TestGame.Frames(50);
        Assert.Equal(new[] { 7f, 7f }, new[] { a.health, b.health });
        Assert.True(sniper == null);

        var eater = Shot<PlayerEaterBullet>(1, 2, 10);
        TestGame.Frames(30);
        Assert.Equal(new[] { 6f, 6f }, new[] { a.health, b.health });
        // After hitting both enemies, the eater bullet has grown to scale 1.44; within 15 more
        // frames it is gone and two plain bullets remain.
        Assert.Equal(1.44f, eater.transform.localScale.x, 3);
        TestGame.Frames(15);
        Assert.True(eater == null);
        Assert.Equal(2, Standard());
        // Standard counts every plain bullet in the scene, so the later count of 3 includes any of
        // these still alive after this wait.
        TestGame.Frames(180);

        var multi = Shot<PlayerMultiBullet>(1, -2, 10);
        multi.damage = 1;
        TestGame.Frames(10);
        // One hit from the multi bullet takes m to 7, and three plain bullets are then counted.
        Assert.Equal(7, m.health);
        Assert.Equal(3, Standard());

        var bound = Shot<PlayerBoundBullet>(6, -4, 10);
        TestGame.Frames(20);
        // Fired right from x = 6, the bound bullet is heading left within 20 frames, so it has
        // bounced; once its health is set to 0, it is destroyed within 60 frames.
        Assert.True(bound.GetRigidbody2D().velocity.x < 0);
        bound.health = 0;
        TestGame.Frames(60);
        Assert.True(bound == null);

        // The enemy bullet prefab is taken from the pistol enemy's weapon. With vx 0, the shot
        // waits at (3, 4), in the path of the defend bullet fired from (1, 4).
        Object foeBullet = Resources.Load<GameObject>("Prefabs/Enemy/Enemy-Pistol").GetComponent<EnemyScript>().weapon.GetComponent<EnemyWeapon>().bulletObject;
        var foeShot = Shot<EnemyBullet>(3, 4, 0, foeBullet);
        var defend = Shot<PlayerDefendBullet>(1, 4, 10);
        TestGame.Frames(12);
        Assert.True(foeShot == null);
        Assert.True(defend != null);

        Shot<PlayerRocketBullet>(6, 0, 10).damage = 2.5f;
        TestGame.Frames(20);
        // The rocket's blast takes more from near at (7.8, 1) than from far at (7, -1.2), leaves
        // both below 8, and leaves walled at x = 10.2 at full health.
        Assert.True(8 - near.health > 8 - far.health && far.health < 8);
        Assert.Equal(8, walled.health);
    }

    [Fact]
    public void BulletsConvertSeekAndTrace()
    {
        TestGame.Start();
        TestGame.Level(0);
        Still();
        Still("Enemy-Pistol");
        EnemyScript target = Foe(4, 0), pistol = Foe(-3, -2, "Enemy-Pistol");
        pistol.health = 1;
        TestGame.Frames(31);
        // Fired left from (-1, -2), the cheat bullet reaches the pistol at (-3, -2). Within 10
        // frames the pistol is tagged Friend and removed from Global.self.enemies.
        Shot<PlayerCheatBullet>(-1, -2, -10);
        TestGame.Frames(10);
        Assert.Equal("Friend", pistol.tag);
        Assert.DoesNotContain(pistol.transform, Global.self.enemies);

        Shot<PlayerSmartBullet>(0, 3, 5);
        var trace = Shot<PlayerTracingBullet>(0, -3, 5);
        TestGame.Frames(31);
        Assert.True(Aims(trace, target));
        TestGame.Frames(30);
        // Single throws unless exactly one plain bullet exists, and that bullet must point at the
        // target at (4, 0).
        Assert.True(Aims(Object.FindObjectsOfType<PlayerBullet>().Single(x => x.GetType() == typeof(PlayerBullet)), target));
        TestGame.Frames(200);
        // After 200 more frames, some bullet has reached the target and damaged it.
        Assert.True(target.health < 8);
    }

    [Fact]
    public void LaserDamagesEnemyInItsBeamOverTime()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        p.DoInvulnerability(100);
        EnemyScript e = Foe(2, 0);
        TestGame.Frames(31);
        // Index 2 is the laser; PanelTests checks that InfoWeapon.allWeapons[2] gives a
        // PlayerWeapon_Laser.
        p.GetComponent<PlayerWeaponChanger>().ChooseUniqueWeapon(2);
        TestGame.Frames(1);
        TestGame.Run("press PnlFight BtnAttackGo");
        TestGame.Frames(30);
        // h is read after half a second of beam, so the next 30 frames are measured with the beam
        // already on the enemy.
        float h = e.health;
        TestGame.Frames(30);
        Assert.True(h < 8);
        Assert.Equal(h - 2.5f, e.health, 2);   // 5 a second
        TestGame.Run("release");
        TestGame.Frames(10);
        // Ten frames after release the beam has stopped, so health then holds for 30 frames.
        h = e.health;
        TestGame.Frames(30);
        Assert.Equal(h, e.health);
    }

    [Fact]
    public void EnemyWeaponFiresInRangeReloadsAndHurts()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(0);
        Still("Enemy-Pistol");
        p.invulnerability = 100;
        Foe(-7.5f, -3, "Enemy-Pistol");
        // From (-7.5, -3), the pistol fires nothing for 300 frames while the player stays where
        // Level(0) put it. Moved to (-3.5, -3), 4 units away, the player is within range.
        TestGame.Frames(300);
        Assert.Empty(Object.FindObjectsOfType<EnemyBullet>());

        p.transform.position = new Vector3(-3.5f, -3);
        var seen = new HashSet<EnemyBullet>();
        var shots = new List<int>();
        for (int f = 0; f < 320; f++)
        {
            TestGame.Frames(1);
            // seen.Add is true only on the first frame a bullet is found, so shots records the
            // frame each new bullet appeared.
            foreach (EnemyBullet b in Object.FindObjectsOfType<EnemyBullet>()) if (seen.Add(b)) shots.Add(f);
            if (f == 60) Assert.Equal(p.smallScale, p.transform.localScale.x);
        }
        // The gaps are 61, 61 and 182 frames: three shots about a second apart, then 182 = 61 +
        // 121, which adds the two seconds of reload.
        Assert.Equal(new[] { 0, 61, 122, 304 }, shots);   // ammo 3 a second apart, reload 2 s
    }

    [Fact]
    public void PowerUpsComeGoChangeTheWeaponOrBulletAndRevert()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(0);
        // Level 0 spawns its first power-up between frames 561 and 570; it is still there at frame
        // 1160 and gone by 1210.
        TestGame.Frames(560);
        Assert.Empty(Global.self.powerups);
        TestGame.Frames(10);
        Assert.Single(Global.self.powerups);
        TestGame.Frames(590);
        Assert.Single(Global.self.powerups);
        TestGame.Frames(50);
        Assert.Empty(Global.self.powerups);

        Global.self.CreatePowerupWithRandomWeapon();
        TestGame.Frames(30);
        Assert.Equal(3, p.GetComponent<PlayerWeapon>().bulletCount);   // the tutorial's weapon 3
        Transform r = Global.self.CreatePowerupWithRandomBullet();
        r.position = new Vector3(-5, 0);
        PowerUpScript pu = r.GetComponent<PowerUpScript>();
        TestGame.Frames(5);
        // Counting from the power-up's creation, the overwritten index is still 0 at frame 55 and
        // redrawn to 3 by frame 65.
        pu.randomBulletIndex = 0;
        TestGame.Frames(50);
        Assert.Equal(0, pu.randomBulletIndex);
        TestGame.Frames(10);
        Assert.Equal(3, pu.randomBulletIndex);   // picked again after a second
        // Moving the power-up onto the player picks it up, and the status string returned by
        // Frames then names DefendBullet.
        r.position = p.transform.position;
        Assert.Contains("bullet=DefendBullet", TestGame.Frames(2));

        // Five hundred twenty frames later the weapon is back to one bullet while DefendBullet
        // remains, and within 100 more frames the bullet reverts to StandardBullet.
        TestGame.Frames(520);
        Assert.Equal(1, p.GetComponent<PlayerWeapon>().bulletCount);
        Assert.Contains("bullet=DefendBullet", TestGame.Frames(1));
        Assert.Contains("bullet=StandardBullet", TestGame.Frames(100));
    }

    [Fact]
    public void HitShrinksDropsHeartPushesThenHealsAndSecondHitOpensDeadDialog()
    {
        TestGame.Start();
        PlayerScript p = TestGame.Level(1);
        Still();
        EnemyScript near = Foe(6.7f, 0), mid = Foe(7.2f, -2.6f);
        TestGame.Frames(31);
        p.transform.position = new Vector3(8.2f, 0);   // into the right wall
        TestGame.Frames(1);

        // The hit shrinks the player, drops a heart and pushes enemies away. Near, at (6.7, 0),
        // loses one health and moves left, while mid, at (7.2, -2.6), keeps 8 and moves down.
        Assert.Equal(p.smallScale, p.transform.localScale.x);
        Assert.True(Global.self._heart != null);
        Assert.Equal(new[] { 7f, 8f }, new[] { near.health, mid.health });
        Assert.True(near.GetComponent<Rigidbody2D>().velocity.x < 0 && mid.GetComponent<Rigidbody2D>().velocity.y < 0);
        TestGame.Frames(300);   // the heart comes back to the player
        Assert.True(Global.self._heart == null);
        Assert.Equal(1, p.transform.localScale.x, 2);

        // Two hits 61 frames apart kill the player. Revive costs one heart, and the 9 removed here
        // leave none, so the next death offers the ad dialog.
        p.DoDamage(0);
        Assert.Contains("panels=PnlFight", TestGame.Frames(61));
        p.DoDamage(0);
        Assert.EndsWith("panels=PnlConfirmDialogDead", TestGame.Frames(1));
        TestGame.Run("click PnlConfirmDialogDead OnClickRevive");
        PlayerDatas.self.SubItem(AwardType.heart, 9);
        // Revive places a player in Global.self.playerInstance, so p is read from there again.
        p = Global.self.playerInstance.GetComponent<PlayerScript>();
        TestGame.Frames(61);
        p.DoDamage(0);
        TestGame.Frames(61);
        p.DoDamage(0);
        Assert.EndsWith("panels=PnlConfirmDialogLogicDeadPlayAd", TestGame.Frames(1));
    }
}
