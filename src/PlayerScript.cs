/*
 * Drives the player body: each Update it counts down invulnerability, eases the scale, pulls
 * nearby pickups in, and turns keyboard and joystick input into forces clamped by a slow
 * multiplier. Damage works in two stages. A first contact shrinks the player, drops a heart,
 * removes nearby enemy bullets and knocks nearby enemies away. A second contact before the heart
 * is collected ends the run and opens a death dialog. Triggers handle level completion, guide
 * tips, power-ups that swap weapon or bullet, and the heart that restores full size.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour
{
  [Header("移动相关 : ")]
  [Space(10f)]
  public float acceleration;
  public float maxSpeed;
  /// <summary>
  /// While true, slowPlayerCurrent is held at slowPlayerMax; once cleared it climbs back to 1 at 2
  /// per second, so 0.5 recovers in 0.25 s.
  /// </summary>
  bool applySlow = false;
  public float slowPlayerMax = 0.5f;
  float slowPlayerCurrent = 1.0f;
  /// <summary>
  /// Multiplies input on an axis whose sign differs from the current velocity, so reversing
  /// direction gets its own strength.
  /// </summary>
  public float backwardsMovementAcceleration;

  Rigidbody2D body;

  //拾取道具表现相关
  [Header("拾起物体表现相关 : ")]
  [Space(10f)]
  public float minPickupDistance;
  public float minPickupSpeed;
  public float maxPickupDistance;
  public float maxPickupSpeed;

  //被击中相关
  [Header("被击中相关 : ")]
  [Space(10f)]
  public Transform heart;
  public float heartPush;
  /// <summary>
  /// Enemies inside this radius also take enemyKnockbackDamage on the player's first hit, while the
  /// knockback itself reaches out to bulletKillDistance.
  /// </summary>
  public float enemyDamageDistance;
  public float enemyKnockbackDamage;
  public float enemyKnockbackForce;
  public float bulletKillDistance;
  public float smallScale;
  public float invulnerability;
  float invulnerabilityTimer;
  /// <summary>
  /// True between a first hit and collecting the dropped heart; while it is true the scale target
  /// is smallScale and any further damage is fatal.
  /// </summary>
  bool hit;


  [Header("缩放相关 : ")]
  [Space(10f)]
  public float scaleTime = 0.5f;
  public float scaleUpOnPowerUp = 0.05f;
  float scaleTimer;
  /// <summary>
  /// CheckScale eases from startingScale toward finalScale, which is the size the object had at
  /// Awake and is not reassigned afterwards.
  /// </summary>
  Vector2 startingScale, finalScale;
  bool scaled;


  [Header("表现特效相关 : ")]
  [Space(10f)]
  public Object deathParticles;

  /// <summary>
  /// Set while ShapeSwitchingCoroutine runs; it blocks the win, guide and power-up triggers.
  /// </summary>
  bool transforming;
  Transform defaultShape;

  bool isRemoved;

  PlayerWeaponChanger weapons;

  /// <summary>
  /// Position of the last death, kept static so it outlives this object.
  /// </summary>
  public static Vector3 deadPosition = Vector3.zero;

  public bool UnDead = false;
  private void Awake()
  {
    finalScale = transform.localScale;
    startingScale = Vector2.zero;
    // Starting from zero, with scaled still false, makes CheckScale grow the player in from
    // nothing over scaleTime.
    transform.localScale = Vector2.zero;
    body = GetComponent<Rigidbody2D>();
    weapons = GetComponent<PlayerWeaponChanger>();
    defaultShape = GetComponentInChildren<SpriteRenderer>().transform;
    moveJoyStick = Vector2.zero;
  }

  void Update()
  {
    invulnerabilityTimer = Mathf.MoveTowards(invulnerabilityTimer, 0, Time.deltaTime);
    CheckScale();

    if (isRemoved)
    {
      return;
    }

    CheckShooting();

    foreach (Transform pt in Global.self.powerups)
    {
      CheckPickup(pt);
    }

    if (Global.self._heart != null && Global.self._heart.GetComponent<HeartScript>().active)
    {
      CheckPickup(Global.self._heart);
    }

    if (!applySlow && slowPlayerCurrent != 1)
    {
      slowPlayerCurrent += Time.deltaTime * 2;
      slowPlayerCurrent = Mathf.Min(1, slowPlayerCurrent);
    }

    // Keyboard and joystick both apply in the same frame, and each call adds its own force and
    // clamps the velocity.
    ProcessMovementFromKeyboard();
    ProcessMovementFromJoyStick();

  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.tag == "WinFrag" && !transforming)
    {
      Destroy(other.gameObject);
      Global.self.ResetAll();
      Global.self.PauseCreatePowerup();
      Global.self.lockCamera = false;
      UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlFight);

      // A ratio of 0.3 shows the reward-ad dialog on about 30% of wins.
      if (Random.Range(0.0f, 1.0f) <= Global.self.awardMultipleRatio)
      {
        UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlConfirmDialogNextAwardAd);
      }
      else
      {
        UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlConfirmDialogNext);
      }

      if(Global.self.IsInGuiding())
      {
        UIGuideMgr.self.Destory();
      }
    }

    if (other.tag == "MoveTips" && !transforming)
    {
      UIGuideMgr.self.Guide(GuideState.Attack);
      Destroy(other.gameObject);
    }

    if (other.tag == "GoTips" && !transforming)
    {
      UIGuideMgr.self.Guide(GuideState.Go);
      Destroy(other.gameObject);
    }

    if (other.tag == "PowerUp" && !transforming)
    {
      var ps = other.GetComponent<PowerUpScript>();

      // The power-up carries both indices, and isRandomWeapon decides whether the weapon or the
      // bullet type is replaced.
      if (ps.isRandomWeapon)
      {
        weapons.ChooseUniqueWeapon(ps.randomWeaponIndex);
      }
      else
      {
        weapons.ChooseUniqueBullet(ps.randomBulletIndex);
      }
      other.GetComponent<PowerUpScript>().Remove();


      turnOffLaser();

      // Bumping the scale and restarting the ease from it makes the player pulse: CheckScale then
      // eases back to finalScale, or to smallScale while hit.
      transform.localScale += Vector3.one * scaleUpOnPowerUp;
      startingScale = transform.localScale;
      scaleTimer = 0;
      scaled = false;
      Audio.playReload();
    }
    else if (other.tag == "Heart")
    {
      // Clearing hit retargets CheckScale to finalScale, so the player grows back from smallScale
      // over scaleTime.
      hit = false;
      scaled = false;
      startingScale = transform.localScale;
      scaleTimer = 0;
      other.GetComponent<HeartScript>().Remove();
      Audio.playHeal();
    }
  }

  void OnCollisionEnter2D(Collision2D collision)
  {
    // There is no contact damage during the guide or while UnDead is set; otherwise touching
    // either layer below counts as a hit, subject to invulnerability in DoDamage.
    if (UnDead || Global.self.IsInGuiding())
      return;

    if (collision.gameObject.layer == LayerMask.NameToLayer("Metaballs"))
    {
      if (!hit)
      {
      }

      DoDamage(0);
    }

    else if (collision.gameObject.layer == LayerMask.NameToLayer("Enemies"))
    {
      DoDamage(0);
    }
  }

  void CheckPickup(Transform pickup)
  {

    if (pickup == null)
    {
      return;
    }

    float distance = Vector2.Distance(transform.position, pickup.position);

    if (distance < minPickupDistance || distance > maxPickupDistance)
    {
      return;
    }

    // For distances 1 to 5 and speeds 2 to 10, a pickup at distance 3 moves at 10 - 0.5 × 8 = 6,
    // speeding up as it nears the player.
    float speed = maxPickupSpeed - ((distance - minPickupDistance) / (maxPickupDistance - minPickupDistance)) * (maxPickupSpeed - minPickupSpeed);

    pickup.position = Vector2.MoveTowards(pickup.position, transform.position, speed * Time.deltaTime);
  }

  public void DoInvulnerability(float scale = 1.0f)
  {
    invulnerabilityTimer = invulnerability * scale;
  }

  public void DoDamage(float damage)
  {
    if (invulnerabilityTimer > 0 || isRemoved)
    {
      return;
    }

    Audio.playPlayerHit();
    Global.self.setCameraShake(10);
    // Fatal branch: it records deadPosition and resets the player, heart and power-ups. It shows
    // the heart-revive dialog when a heart item can be used, otherwise the play-ad dialog.
    if (hit == true)
    {
      var dcClone = Instantiate(deathParticles) as GameObject;
      dcClone.transform.position = transform.position;
      turnOffLaser();


      deadPosition = transform.position;

      Global.self.ResetPlayerAndHeart();
      Global.self.ResetPowerup();
      Global.self.lockCamera = false;
      Global.self.PauseCreatePowerup();

      bool useHeart = PlayerDatas.self.isCanUseItem(AwardType.heart);
      UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlFight);

      if (useHeart)
      {
        UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlConfirmDialogDead);
      }
      else
      {
        UIManager.self.CreateUILogicInTop(UILogicGlobalEnum.PnlConfirmDialogLogicDeadPlayAd);
      }
    }
    else
    {
      hit = true;
      // Any further damage within invulnerability seconds of this first hit is ignored, so a
      // contact right after it cannot end the run.
      invulnerabilityTimer = invulnerability;

      transform.localScale = new Vector3(smallScale, smallScale, smallScale);

      float angle = Random.Range(0, 360);
      // Rotating (1,1,1) about z keeps its x,y length at √2, so the heart is pushed with about
      // 1.41 × heartPush in a random direction.
      Vector2 push = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.one * heartPush;

      Transform hp = Instantiate<Transform>(heart);
      hp.position = transform.position;
      hp.GetComponent<Rigidbody2D>().AddForce(push);
      // Stored globally so Update pulls it toward the player through CheckPickup while
      // HeartScript.active is set.
      Global.self._heart = hp;

      GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
      foreach (GameObject b in bullets)
      {
        // Only objects with an EnemyBullet component inside bulletKillDistance are removed; other
        // Bullet-tagged objects are left alone.
        if (Vector2.Distance(transform.position, b.transform.position) > bulletKillDistance)
        {
          continue;
        }

        EnemyBullet enemyBullet = b.GetComponent<EnemyBullet>();
        if (enemyBullet != null)
        {
          enemyBullet.Remove();
        }
      }

      int layerMask = 0;
      layerMask |= 1 << LayerMask.NameToLayer("Enemies");
      layerMask |= 1 << LayerMask.NameToLayer("Metaballs");
      GameObject[] enemiesObjs = GameObject.FindGameObjectsWithTag("Enemy");
      foreach (GameObject e in enemiesObjs)
      {
        if (Vector2.Distance(transform.position, e.transform.position) > bulletKillDistance)
        {
          continue;
        }

        Vector2 dir = e.transform.position - transform.position;
        // This local hides the hit field inside the loop. An enemy whose line is blocked by a
        // collider on those layers not tagged Enemy is skipped.
        var hit = Physics2D.Raycast(transform.position, dir, bulletKillDistance, layerMask);
        if (hit.collider != null && hit.transform.tag != "Enemy")
        {
          continue;
        }

        if (Vector2.Distance(transform.position, e.transform.position) < enemyDamageDistance)
        {
          e.GetComponent<EnemyScript>().DoDamage(enemyKnockbackDamage);
        }

        if (e.GetComponent<Rigidbody2D>())
        {
          e.GetComponent<Rigidbody2D>().AddForce(dir.normalized * enemyKnockbackForce);
        }

      }

      Global.self.makeExplosion().playerExplosion(transform.position, bulletKillDistance);
    
    }
  }

  public void Remove()
  {
    // Setting isRemoved first stops Update's shooting, pickup and movement work and makes DoDamage
    // return at once.
    isRemoved = true;
    turnOffLaser();

    StartCoroutine(RemovingCoroutine());
  }

  public void ProcessMovementFromKeyboard()
  {
    float horizontalAxis = Input.GetAxisRaw("Horizontal");
    float verticalAxis = Input.GetAxisRaw("Vertical");
    ProcessMovement(horizontalAxis, verticalAxis);
  }


  Vector2 moveJoyStick;
  public void SetMoveJoyStick(Vector2 joyStickValue)
  {
    // The next ProcessMovementFromJoyStick consumes the value, so the caller must set it every
    // frame the stick is held.
    moveJoyStick = joyStickValue;
  }

  public void ProcessMovementFromJoyStick()
  {
    if(moveJoyStick != Vector2.zero)
    {
      ProcessMovement(moveJoyStick.x,moveJoyStick.y);
      moveJoyStick = Vector2.zero;
    }
  }
  
  public void ProcessMovement(float horizontalAxis,float verticalAxis)
  {
    if(null == body)
      return;
    // Mathf.Sign returns 1 for zero, so from rest a negative input is scaled by
    // backwardsMovementAcceleration while a positive one is not.
    if(Mathf.Sign(horizontalAxis) != Mathf.Sign(body.velocity.x))
    {
      horizontalAxis *= backwardsMovementAcceleration;
    }

    if(Mathf.Sign(verticalAxis) != Mathf.Sign(body.velocity.y))
    {
      verticalAxis *= backwardsMovementAcceleration;
    }

    body.AddForce(new Vector2(horizontalAxis, verticalAxis) * acceleration * Time.deltaTime);
    // Clamping after each force caps speed at maxSpeed × slowPlayerCurrent, for example 10 × 0.5 =
    // 5 while slowed.
    body.velocity = Vector3.ClampMagnitude(body.velocity, maxSpeed * slowPlayerCurrent);
  }




  public void SetAcceleration(float acce){
      acceleration = acce;
  }

  public void applySlowToPlayer(bool on, float knockback)
  {
    if (on)
    {
      slowPlayerCurrent = slowPlayerMax;
      // Shake and knockback fire only on the transition into the slowed state, not on repeated
      // calls while it stays on.
      if (!applySlow)
      {
        Global.self.setCameraShake(8);
        addKnockback(knockback);
      }
      applySlow = true;
    }
    else
    {
      applySlow = false;
    }
  }

  public void chargeLaserParticles(float power)
  {
  
  }

  public void turnOffLaser()
  {
    applySlowToPlayer(false, 0);
    chargeLaserParticles(0);

    Audio.stopLaser();
  }

  void CheckScale()
  {
    if (scaled)
    {
      return;
    }

    // Sine ease-out: at half of scaleTime, t is sin(π/4) ≈ 0.71, so most of the change happens
    // early.
    float t = Mathf.Sin((scaleTimer / scaleTime) * Mathf.PI * 0.5f);
    Vector2 finalScaleToSet = hit ? new Vector2(smallScale, smallScale) : finalScale;
    transform.localScale = Vector2.Lerp(startingScale, finalScaleToSet, t);

    scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);

    // MoveTowards lands exactly on scaleTime, which keeps this equality test reliable.
    if (scaleTimer == scaleTime)
    {
      scaled = true;
    }
  }
  void CheckShooting()
  {
  }

  void CheckShootingFromMouse()
  {
    if (!Input.GetButton("Fire1") || Utils.IsOverUI())
    {
      return;
    }

    var mp = Input.mousePosition;
    Shooting(mp);
  }

  void CheckShootingFromTouch()
  {
    if (Input.touchCount == 0 || Utils.IsOverUI())
    {
      return;
    }

    Vector3 mp = Input.GetTouch(0).position;
    Shooting(mp);
  }

  Vector3 aimPosition;
  public void Shooting(Vector3 mousePosition)
  {
    // Kept in screen coordinates; applySlowToPlayer's knockback later reuses the last shot's aim
    // through it.
    aimPosition = mousePosition;
    float knockback = GetComponent<PlayerWeapon>().Shoot(mousePosition);
    addKnockback(knockback);
  }

  void addKnockback(float power)
  {
 
    var worldMousePosition = Camera.main.ScreenToWorldPoint(aimPosition);
    Vector2 direction = worldMousePosition - transform.position;
    // The push runs opposite to the aim direction, so firing drives the player backwards.
    body.AddForce(-direction.normalized * power);
  }

  IEnumerator RemovingCoroutine()
  {

    // Setting scaled stops CheckScale from fighting this shrink, and the local scaleTimer hides
    // the field.
    scaled = true;
    float scaleTimer = 0;
    Vector3 initialScale = transform.localScale;

    // Once the Rigidbody2D is destroyed, body compares equal to null, so ProcessMovement returns
    // early.
    Destroy(body);
    while (scaleTimer < scaleTime)
    {
      scaleTimer += Time.deltaTime;

      float t = Mathf.Sin((scaleTimer / scaleTime) * Mathf.PI * 0.5f);

      transform.localScale = Vector2.Lerp(initialScale, Vector2.zero, t);

      yield return null;
    }

    Destroy(gameObject, 1.0f);
  }


  Transform targetShapeBackup;
  IEnumerator ShapeSwitchingCoroutine(Transform shapeBackup)
  {
    // The requested shape is read from a field only after any running switch ends, so when several
    // requests wait, the latest one wins.
    targetShapeBackup = shapeBackup;
    while (transforming)
    {
      yield return null;
    }

    Transform targetShape = targetShapeBackup;
    Transform currentShape = GetComponentInChildren<SpriteRenderer>().transform;

    // Asking for the shape already shown does nothing and leaves transforming unchanged.
    if (targetShape == currentShape)
    {
      yield break;
    }

    transforming = true;

    Vector3 currentShapeScale = currentShape.localScale;
    Vector3 targetShapeScale = targetShape.localScale;

    // The new shape first grows from zero to its own scale, then the old one shrinks away, each
    // over scaleTime.
    targetShape.localScale = Vector2.zero;
    targetShape.gameObject.SetActive(true);

    float scaleTimer = 0;
    while (scaleTimer < scaleTime)
    {
      scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);

      float t = Mathf.Sin((scaleTimer / scaleTime) * Mathf.PI * 0.5f);

      targetShape.localScale = Vector2.Lerp(Vector2.zero, targetShapeScale, t);

      yield return null;
    }

    scaleTimer = 0;
    while (scaleTimer < scaleTime)
    {
      scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);

      float t = Mathf.Sin((scaleTimer / scaleTime) * Mathf.PI * 0.5f);

      currentShape.localScale = Vector2.Lerp(currentShapeScale, Vector2.zero, t);

      yield return null;
    }

    currentShape.gameObject.SetActive(false);
    // Restoring the hidden shape's scale lets a later switch grow it back to the right size.
    currentShape.localScale = currentShapeScale;

    transforming = false;
  }

  public void UseRandomWeapon()
  {
    int curLevel = Global.self.curLevelCount;
    LevelData curLevelData = InfoLevel.allLevels[curLevel];
    if (null == curLevelData)
    {
      Debug.LogError(string.Format("InfoLevel 缺少 {0}, 检查InfoLevel", curLevel));
    }
    var avWeaponIDList = curLevelData.weaponList;
    int avWeaponCount = avWeaponIDList.Count;
    // Random.Range with ints excludes the upper bound, so every index can be picked, but the list
    // must not be empty.
    int randomWeaponIndex = Random.Range(0, avWeaponCount);
    int randomWeapon = avWeaponIDList[randomWeaponIndex];
    weapons.ChooseUniqueWeapon(randomWeapon);
  }

  public void UseRandomBullet()
  {
    int curLevel = Global.self.curLevelCount;
    LevelData curLevelData = InfoLevel.allLevels[curLevel];
    if (null == curLevelData)
    {
      Debug.LogError(string.Format("InfoLevel 缺少 {0}, 检查InfoLevel", curLevel));
    }
    var bulletIDList = curLevelData.bulletList;
    int bulletCount = bulletIDList.Count;
    int randomBulletIndex = Random.Range(0, bulletCount);
    int randomBullet = bulletIDList[randomBulletIndex];
    weapons.ChooseUniqueBullet(randomBullet);
  }
}
