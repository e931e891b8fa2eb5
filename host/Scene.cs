// The scene and the prefabs the scripts load or reference, in their plainest form with blank art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Scene
{
    /// <summary>
    /// One blank clip, created in Build and shared by the weapons and every Audio slot.
    /// </summary>
    static AudioClip clip;

    /// <summary>
    /// For example, "Prefabs/PlayerBullet/EaterBullet" gives "EaterBullet". A path with no slash
    /// gives -1 from LastIndexOf, so the whole path is returned.
    /// </summary>
    static string Last(string path) => path.Substring(path.LastIndexOf('/') + 1);

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, string layer = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // The position is local to the parent when one is given, and a world position otherwise.
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        // The RectTransform is added at creation so UI components such as Text can go on the
        // object. SetParent with false keeps the local values, and the local position is then set.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Sprite(Transform parent, string name = "Sprite")
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false, bool enabled = true)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        // A disabled collider is used for enemies, spawn points and the heart.
        c.enabled = enabled;
        return c;
    }

    // A moving thing: tag, layer, body, round collider and a sprite child.
    static GameObject Actor(string name, string tag, string layer, float radius, bool trigger = false, bool enabled = true, float drag = 0)
    {
        GameObject go = Obj(name, null, 0, 0, tag, layer);
        go.AddComponent<Rigidbody2D>().drag = drag;
        Circle(go, radius, trigger, enabled);
        Sprite(go.transform);
        return go;
    }

    static GameObject Effect(string name, float life)
    {
        GameObject go = Obj(name);
        // Life is passed on as AutoDestroy's destroy time. The prefab is registered under
        // Prefabs/Effect/ followed by its name.
        go.AddComponent<AutoDestroy>()._destroyTime = life;
        go.AddComponent<ParticleSystem>();
        return Engine.Prefab(go, "Prefabs/Effect/" + name);
    }

    static GameObject Bullet(Type type, string name, GameObject hit, string path, bool trigger = false, string layer = "PlayerBullets")
    {
        GameObject go = Actor(name, "Bullet", layer, 0.15f, trigger);
        // The type must derive from PlayerBullet, or this cast throws. EnemyBullet goes through
        // here too.
        PlayerBullet b = (PlayerBullet)go.AddComponent(type);
        b.wallHit = hit;
        b.timeToLive = 3;
        return Engine.Prefab(go, path);
    }

    static GameObject Enemy(string name, EnemyName kind, float health, float scale, GameObject death, Transform weapon = null)
    {
        // Enemies start with their collider disabled. The scale applies to the whole actor, so the
        // boss at scale 2 is twice the size of the others.
        GameObject go = Actor(name, "Enemy", "Enemies", 0.5f, enabled: false);
        go.transform.localScale = Vector3.one * scale;
        EnemyScript e = go.AddComponent<EnemyScript>();
        e.enemyName = kind;
        e.health = health;
        e.deadParticles = death;
        e.weapon = weapon;
        e.initialMove = 50;      // 1 unit/s
        e.wallPush = 300;        // no contact response here: the push alone turns it back, knocked back or not
        return Engine.Prefab(go, "Prefabs/Enemy/" + name);
    }

    static Transform PowerUp(Type type, string name)
    {
        GameObject go = Obj(name, null, 0, 0, "PowerUp");
        // The power-up has drag 1, a trigger of radius 0.4, and two sprite children for the weapon
        // and bullet shapes. A UI label is set to follow it.
        go.AddComponent<Rigidbody2D>().drag = 1;
        Circle(go, 0.4f, true);
        PowerUpScript p = (PowerUpScript)go.AddComponent(type);
        p.weaponShape = Sprite(go.transform, "WeaponShape").transform;
        p.bulletShape = Sprite(go.transform, "BulletShape").transform;
        GameObject label = Ui("Label", go.transform);
        p.text = label.AddComponent<Text>();
        label.AddComponent<UIFollowTarget>().targetTran = go.transform;
        return Engine.Prefab(go, "Prefabs/PowerUp/" + name).transform;
    }

    // A map: MapControl with one hide sprite; a level map also has spawns, exit, walls, a moving
    // ball and either the tutorial's tips or the event chain.
    static GameObject Map(string name, bool level, bool tutorial, GameObject[] enemies)
    {
        GameObject map = Obj(name);
        Transform t = map.transform;
        MapControl mc = map.AddComponent<MapControl>();
        mc.hideMapSprites = new[] { Sprite(t, "Ground").transform };
        mc.hideSpriteSpeed = 200;    // 1 -> 50 in 0.25 s
        mc.showSpriteSpeed = 40;     // 50 -> 1 in 7 frames
        if (!level) return map;

        Obj("Respawn", t, 0, 0, "Respawn");
        Obj("CameraCenter", t, 0, 0, "CameraCenter");
        // Four spawn points sit at the corners (±5, ±3). Each has a trigger of radius 1 that
        // starts disabled.
        foreach (Vector2 p in new[] { new Vector2(5, 3), new Vector2(5, -3), new Vector2(-5, -3), new Vector2(-5, 3) })
            Circle(Obj("EnemySpawn", t, p.x, p.y, "EnemySpawn"), 1, true, false);
        // The exit trigger is five units below the map centre.
        Circle(Obj("WinFrag", t, 0, -5, "WinFrag"), 0.5f, true);

        // The ring of wall cells is built here. Rows y = ±6 run for x from -9 to 9, giving 38
        // cells. Columns x = ±9 run only for y from -5 to 5, giving 22 cells, so the corners are
        // not listed twice. That makes 60 cells in all.
        List<Vector3> cells = new List<Vector3>();
        for (int x = -9; x <= 9; x++) { cells.Add(new Vector3(x, -6)); cells.Add(new Vector3(x, 6)); }
        for (int y = -5; y <= 5; y++) { cells.Add(new Vector3(-9, y)); cells.Add(new Vector3(9, y)); }
        Obj("Walls", t).AddComponent<MapAsyncLoadObjs>().posList = cells.ToArray();

        // The ball is on the Metaballs layer, the one FOWMapData tests when it marks fog cells as
        // blocked.
        GameObject ball = Obj("MoveBall", t, -7, 4.5f, null, "Metaballs");
        Circle(ball, 0.5f);
        Sprite(ball.transform);
        ball.AddComponent<MoveBall>();
        // The two waypoints are children at local x 0 and 5. At build time that puts them at world
        // (-7, 4.5) and (-2, 4.5).
        Obj("WayPoint", ball.transform, 0, 0, "WayPoint");
        Obj("WayPoint", ball.transform, 5, 0, "WayPoint");

        if (tutorial)
        {
            Circle(Obj("MoveTips", t, 3, 0, "MoveTips"), 0.5f, true);
            Circle(Obj("GoTips", t, 0, -3, "GoTips"), 0.5f, true);
            return map;
        }
        // Every spawning event gets an empty spawnPoints array.
        Transform[] none = new Transform[0];
        // The event components are added in this order. First comes a wave of three of enemies[0].
        // Then a loop of enemies[1], with a 2 s wait, a 3 s period and at most 2 alive. Then come
        // an enemy-count event with 1, a loop stop, the boss enemies[2], and a next-level event
        // after 2 s.
        MapEventEnemy wave = map.AddComponent<MapEventEnemy>();
        wave.enemyPrefab = enemies[0];
        wave.count = 3;
        wave.spawnPoints = none;
        MapEventEnemyLoop loop = map.AddComponent<MapEventEnemyLoop>();
        loop.enemyPrefab = enemies[1];
        loop.spawnPoints = none;
        loop.waitBefore = 2;
        loop.maxEnemyCount = 2;
        loop.loopTime = 3;
        map.AddComponent<MapEventEnemyCount>().enemyCount = 1;
        map.AddComponent<MapEventStopLoop>().waitBefore = 0.5f;
        MapEventBoss boss = map.AddComponent<MapEventBoss>();
        boss.enemyPrefab = enemies[2];
        boss.spawnPoints = none;
        map.AddComponent<MapEventNextLevel>().waitBefore = 2;
        return map;
    }

    public static void Build()
    {
        int player = LayerMask.NameToLayer("Player"), foes = LayerMask.NameToLayer("Enemies");
        int shots = LayerMask.NameToLayer("PlayerBullets"), foeShots = LayerMask.NameToLayer("EnemyBullets");
        int loose = LayerMask.NameToLayer("Ignore Raycast");
        // Each side's bullets ignore their own shooter's layer and each other.
        Physics2D.IgnoreLayerCollision(shots, player);
        Physics2D.IgnoreLayerCollision(shots, shots);
        Physics2D.IgnoreLayerCollision(foeShots, foes);
        Physics2D.IgnoreLayerCollision(foeShots, foeShots);
        // Default holds the player's triggers (exit, tips, power-ups, heart); Ignore Raycast the heart's
        // wall bumper.
        foreach (int l in new[] { shots, foeShots, foes })
        {
            // Bullets and enemies ignore both Default and Ignore Raycast, so the player's triggers
            // and the heart's bumper never touch them.
            Physics2D.IgnoreLayerCollision(l, 0);
            Physics2D.IgnoreLayerCollision(l, loose);
        }
        // With this line the bumper also ignores the player. It still collides with layers not
        // excluded here, such as the Metaballs walls.
        Physics2D.IgnoreLayerCollision(player, loose);

        // The clip has one sample and one channel at 44100 Hz, and is not streamed.
        clip = AudioClip.Create("blank", 1, 1, 44100, false);
        GameObject hit = Effect("Hit", 0.5f), death = Effect("Death", 1), blast = Effect("Blast", 1);

        GameObject standard = Bullet(typeof(PlayerBullet), "StandardBullet", hit, "Prefabs/PlayerBullet/StandardBullet");
        foreach (WeaponBulletData d in InfoBullet.allBullets.Values)
        {
            string name = Last(d.path);
            // The component type is "Player" plus the path's last segment, looked up in
            // PlayerBullet's assembly. For example, RocketBullet gives PlayerRocketBullet. Only
            // Eater and Sniper bullets get trigger colliders.
            Type type = typeof(PlayerBullet).Assembly.GetType("Player" + name);
            // Bullet types not named in a case below keep only the settings made in Bullet.
            switch (Bullet(type, name, hit, d.path, name == "EaterBullet" || name == "SniperBullet").GetComponent<PlayerBullet>())
            {
                case PlayerEaterBullet e: e.extraBulletPrefab = standard; e.wallPush = 500; break;
                case PlayerMultiBullet m: m.extraBulletPrefab = standard; m.wallPush = 500; m.bulletCount = 3; break;
                case PlayerSmartBullet s: s.extraBulletPrefab = standard; s.push = 750; s.slowDownTimeMax = 0.5f; s.generateBulletTimeMax = 0.5f; break;
                case PlayerRocketBullet r: r.acceleration = 500; r.explosionDistance = 2; r.minDamage = 0.5f; r.minKnockback = 100; r.maxKnockback = 300; break;
                case PlayerBoundBullet b: b.wallPush = 1500; b.health = 2; break;   // no contact response: the push turns it back
                case PlayerDefendBullet f: f.wallPush = 100; break;
            }
        }

        // The laser beam is built by hand: a kinematic body, scaled flat to (1, 0.2, 1). It is
        // registered at 348 with no path.
        GameObject beam = Obj("LaserBeam", null, 0, 0, "Bullet", "PlayerBullets");
        beam.transform.localScale = new Vector3(1, 0.2f, 1);
        beam.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(beam, 0.34f, true);   // stretched along the beam, it reaches about both ends
        Sprite(beam.transform);
        PlayerBullet_Laser laser = beam.AddComponent<PlayerBullet_Laser>();
        laser.wallHit = hit;
        laser.laserHit = hit;
        laser.timeToLive = 0.1f;
        laser.scaleTime = 0.1f;
        laser.djorgingAmount = 0.05f;
        Engine.Prefab(beam);

        GameObject defaultWeapon = null;
        foreach (KeyValuePair<int, WeaponBulletData> d in InfoWeapon.allWeapons)
        {
            GameObject go = Obj(Last(d.Value.path));
            // InfoWeapon id 2 is the laser, which fires the beam. Id 1 becomes the changer's
            // default weapon. The other weapons get no bulletObject here.
            PlayerWeapon w = d.Key == 2 ? go.AddComponent<PlayerWeapon_Laser>() : go.AddComponent<PlayerWeapon>();
            w.automatic = true;
            w.minSpeed = 1000;           // force on a unit mass: 20..24 units/s
            w.maxSpeed = 1200;
            w.spread = 1;
            w.damage = d.Key == 2 ? 5 : 1;   // the laser's is per second
            w.timeBetweenShots = d.Key == 4 ? 0.1f : 0.25f;
            // Bullets per shot: id 3 gives 3, and an id of 5 or more gives id minus 3 (5 gives 2,
            // 6 gives 3). Every other id gives 1.
            w.bulletCount = d.Key == 3 ? 3 : d.Key >= 5 ? d.Key - 3 : 1;
            w.angleBetweenBullets = 12;
            w.knockback = 5;
            w.sound = clip;
            if (d.Key == 2) w.bulletObject = beam;
            if (d.Key == 1) defaultWeapon = go;
            Engine.Prefab(go, d.Value.path);
        }

        // The enemy bullet goes on the EnemyBullets layer and is registered with a null path.
        GameObject enemyBullet = Bullet(typeof(EnemyBullet), "EnemyBullet", hit, null, false, "EnemyBullets");
        EnemyWeapon gun = Obj("EnemyPistolWeapon").AddComponent<EnemyWeapon>();
        gun.bulletObject = enemyBullet;
        gun.speed = 200;                 // 4 units/s
        gun.bulletCount = 1;
        gun.spread = 5;
        gun.damage = 1;
        gun.timeBetweenShots = 1;
        gun.ammo = 3;
        gun.reloadTime = 2;
        Engine.Prefab(gun);

        // Three tips enemies are built, with health 1, 2 and 8. The first also serves as the wave
        // enemy of every level map.
        GameObject tips = Enemy("Enemy-Bounce-L-1-Tips", EnemyName.bounce, 1, 1, death);
        Enemy("Enemy-Bounce-L-2-Tips", EnemyName.bounce, 2, 1, death);
        Enemy("Enemy-Bounce-L-8-Tips", EnemyName.bounce, 8, 1, death);
        // The order of this array matters: index 0 feeds the wave, 1 the loop and 2 the boss in
        // Map.
        GameObject[] foesOfLevels = { tips, Enemy("Enemy-Pistol", EnemyName.pistol, 2, 1, death, gun.transform),
            Enemy("Enemy-Boss-Romb", EnemyName.bossRomb, 10, 2, death) };

        GameObject cell = Obj("MapCell", null, 0, 0, null, "Metaballs");
        // Wall cells are one unit apart. With radius 0.55, two neighbours reach 1.1 between them,
        // so neighbouring circles overlap and leave no gap.
        Circle(cell, 0.55f);
        Sprite(cell.transform);
        Engine.Prefab(cell, "Prefabs/ToolAssets/MapCell");

        GameObject menu = Engine.Prefab(Map("Map_Menu", false, false, null));
        // The level template is registered with no path. allLevels must contain key 0, because
        // that entry is compared by reference to pick the tutorial.
        GameObject template = Engine.Prefab(Map("Map", true, false, foesOfLevels));
        foreach (LevelData d in InfoLevel.allLevels.Values)
        {
            // The tutorial is built fresh. Every other level is a copy of the template, renamed
            // and registered at its own path.
            GameObject m = d == InfoLevel.allLevels[0] ? Map(Last(d.path), true, true, null) : Object.Instantiate(template);
            m.name = Last(d.path);
            Engine.Prefab(m, d.path);
        }

        // The heart is a trigger that starts disabled, sits on Default and has drag 1.
        Transform heart = Actor("Heart", "Heart", "Default", 0.5f, true, false, 1).transform;
        GameObject bumper = heart.GetChild(0).gameObject;   // the sprite child also bounces off walls
        bumper.layer = loose;
        // The bumper has a solid collider of radius 0.3 on Ignore Raycast.
        Circle(bumper, 0.3f);
        heart.gameObject.AddComponent<HeartScript>().movingToPlayerSpeed = 5;
        Engine.Prefab(heart, "Prefabs/Heart");

        Explosion explosion = Obj("Explosion").AddComponent<Explosion>();
        // One blast effect serves both the player's and the rocket's explosions.
        explosion.player = blast;
        explosion.rocket = blast;
        explosion.gameObject.AddComponent<AutoDestroy>();
        Engine.Prefab(explosion, "Prefabs/Explosion");

        GameObject hero = Actor("Player", "Player", "Player", 0.5f, drag: 2);
        PlayerWeaponChanger changer = hero.AddComponent<PlayerWeaponChanger>();
        changer.defaultWeapon = defaultWeapon;
        changer.defaultBullet = standard;
        PlayerScript ps = hero.AddComponent<PlayerScript>();
        ps.acceleration = 1000;          // axis 1: +0.33 units/s a frame, so full speed in a quarter second
        ps.maxSpeed = 5;
        ps.backwardsMovementAcceleration = 2;
        ps.minPickupDistance = 0.2f;
        ps.maxPickupDistance = 3;
        ps.minPickupSpeed = 2;
        ps.maxPickupSpeed = 8;
        ps.heart = heart;
        ps.heartPush = 150;
        ps.enemyDamageDistance = 2;
        ps.enemyKnockbackDamage = 1;
        ps.enemyKnockbackForce = 200;
        ps.bulletKillDistance = 3;
        ps.smallScale = 0.7f;
        ps.invulnerability = 1;
        ps.deathParticles = death;
        Engine.Prefab(hero, "Prefabs/Player");

        foreach (KeyValuePair<UILogicGlobalEnum, string> d in InfoUILogicToPrefab.data)
            Engine.Prefab(Panel(d.Key), d.Value);

        // The scene itself, woken in this order after the build.
        Global g = Obj("Global", null, 0, 0, "Global").AddComponent<Global>();
        g.menuMap = menu.transform;
        g.player = hero.transform;
        g.powerup = PowerUp(typeof(PowerUpScript), "PowerUp");
        g.powerupRandomWeapon = PowerUp(typeof(PowerUpRandomAllWeapon), "PowerUpRandomWeapon");
        g.powerupRandomBullet = PowerUp(typeof(PowerUpRandomAllBullet), "PowerUpRandomBullet");
        g.heart = heart;
        g.explosion = explosion.transform;
        g.cameras = Obj("Cameras").transform;
        // The camera rig sits at z = -10.
        g.cameras.position = new Vector3(0, 0, -10);
        Obj("MainCamera", g.cameras, 0, 0, "MainCamera").AddComponent<Camera>();
        g.planes = Obj("Planes").transform;
        g.gotoMapBlockScreen = Obj("GotoMapBlockScreen");
        g.cameraSpeed = 5;
        g.cameraSpeedMax = 1;
        g.encryptDataKey = "k3Y9";

        Obj("UIManager", null, 0, 0, "UIManager").AddComponent<UIManager>();
        Transform root = Obj("UIRoot", null, 0, 0, "UIRoot").transform;
        // Screen.width / 2 is integer division, so the canvases sit at the whole-pixel centre of
        // the screen.
        Ui("Main_Canvas", root, Screen.width / 2, Screen.height / 2);
        Ui("Top_Canvas", root, Screen.width / 2, Screen.height / 2);
        Ui("Show_Canvas", Ui("Show", root).transform, Screen.width / 2, Screen.height / 2);
        Obj("UICamera", null, 0, 0, "UICamera").AddComponent<Camera>();
        Obj("EventSystem").AddComponent<EventSystem>();

        GameObject sound = Obj("Audio", null, 0, 0, "Audio");
        Audio audio = sound.AddComponent<Audio>();
        audio.source = sound.AddComponent<AudioSource>();
        audio.laserShot = Obj("LaserShot", sound.transform).AddComponent<AudioSource>();
        audio.laserLoop = Obj("LaserLoop", sound.transform).AddComponent<AudioSource>();
        audio.laserShot.clip = audio.laserLoop.clip = clip;
        audio.laserLoop.loop = true;
        // hit, shot and enemyPop share one single-element array instance.
        audio.hit = audio.shot = audio.enemyPop = new[] { clip };
        audio.wallHit = audio.click = audio.reload = audio.playerHit = audio.heal = audio.explosion = clip;

        Obj("TalkingData").AddComponent<TalkingDataAgency>();
        Obj("YiJieAgencyGo").AddComponent<YiJieAgency>();
    }

    /// <summary>
    /// Both dialog-next ids use PnlConfirmDialogLogicNext. Panel sets awardMultiple to 2 on the
    /// award variant.
    /// </summary>
    static readonly Dictionary<UILogicGlobalEnum, Type> panelTypes = new Dictionary<UILogicGlobalEnum, Type>
    {
        { UILogicGlobalEnum.PnlMain, typeof(PnlMainLogic) },
        { UILogicGlobalEnum.PnlLevel, typeof(PnlLevelLogic) },
        { UILogicGlobalEnum.PnlFight, typeof(PnlFightLogic) },
        { UILogicGlobalEnum.PnlGuideLogic, typeof(PnlGuideLogic) },
        { UILogicGlobalEnum.PnlConfirmDialogDead, typeof(PnlConfirmDialogLogicDead) },
        { UILogicGlobalEnum.PnlConfirmDialogLogicDeadPlayAd, typeof(PnlConfirmDialogLogicDeadPlayAd) },
        { UILogicGlobalEnum.PnlConfirmDialogNext, typeof(PnlConfirmDialogLogicNext) },
        { UILogicGlobalEnum.PnlConfirmDialogNextAwardAd, typeof(PnlConfirmDialogLogicNext) },
        { UILogicGlobalEnum.PnlShop, typeof(PnlShop) },
        { UILogicGlobalEnum.PnlPaySucceedDialogLogic, typeof(PnlPaySucceedDialogLogic) },
    };

    // A panel: its logic class and a child for each public GameObject, Text and Button field.
    static GameObject Panel(UILogicGlobalEnum id)
    {
        GameObject go = new GameObject(id.ToString(), typeof(RectTransform));
        Component logic = go.AddComponent(panelTypes[id]);
        // Only public instance fields of type GameObject, Text or Button get a widget. Fields of
        // any other type stay unset.
        foreach (FieldInfo f in logic.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType != typeof(GameObject) && f.FieldType != typeof(Text) && f.FieldType != typeof(Button))
                continue;
            GameObject widget = Ui(f.Name, go.transform);
            // On the pay-succeed dialog, each GameObject widget also gets a Text child named
            // TextC_ItemValue.
            if (logic is PnlPaySucceedDialogLogic && f.FieldType == typeof(GameObject))
                Ui("TextC_ItemValue", widget.transform).AddComponent<Text>();
            // A GameObject field receives the widget itself. A Text or Button field receives a new
            // component of that type added to the widget.
            f.SetValue(logic, f.FieldType == typeof(GameObject) ? widget : widget.AddComponent(f.FieldType));
        }
        if (id == UILogicGlobalEnum.PnlConfirmDialogNextAwardAd)
            ((PnlConfirmDialogLogicNext)logic).awardMultiple = 2;
        return go;
    }
}
