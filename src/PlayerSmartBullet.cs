/*
 * Bullet that brakes to a stop after launch, then hovers and fires a copy of extraBulletPrefab at
 * the nearest enemy every generateBulletTimeMax seconds. A collision with anything not tagged
 * Bullet removes it, and an enemy takes damage first.
 */
using System.Collections;
using UnityEngine;

public class PlayerSmartBullet : PlayerBullet
{
  public Object extraBulletPrefab;
  protected float curSlowDownTime = 0.0f;
  public float slowDownTimeMax = 1.0f;
  public float generateBulletTimeMax = 1.0f;
  public float push = 5.0f;

  public override void Start()
  {
    base.Start();
    StartCoroutine(CoreLogic());
  }

  /// <summary>
  /// Started from Start; after the braking phase, the firing loop repeats for as long as the
  /// coroutine keeps running.
  /// </summary>
  public virtual IEnumerator CoreLogic()
  {
    curSlowDownTime = 0.0f;
    while (curSlowDownTime < slowDownTimeMax)
    {
      curSlowDownTime += Time.deltaTime;

      float percent = curSlowDownTime / slowDownTimeMax;
      percent = Mathf.Clamp01(percent);
      // Each frame multiplies velocity by 1 - percent, so it halves once half of slowDownTimeMax
      // has passed and reaches zero when percent clamps to 1.
      body.velocity = body.velocity - body.velocity * percent;
      yield return null;
    }

    float curGenerateBulletTime = 0.0f;
    while (true)
    {
      curGenerateBulletTime += Time.deltaTime;
      yield return null;
      // The check runs after the yield, so a shot fires on the frame after the interval is
      // reached.
      if (curGenerateBulletTime >= generateBulletTimeMax)
      {
        CreateBullet(extraBulletPrefab);
        curGenerateBulletTime = 0.0f;
      }
    }
  }

  public virtual void CreateBullet(Object extraBulletPrefab)
  {
    GameObject target = Global.self.GetNearestEnemy();
    // With no enemy found nothing spawns, yet CoreLogic still resets its timer and waits a full
    // interval.
    if (null != target)
    {
      Vector3 curTargetPos = target.transform.position;
      var newBullet = Instantiate(extraBulletPrefab) as GameObject;
      Vector3 curPos = transform.position;
      newBullet.transform.position = curPos;
      Vector3 newForceDir = curTargetPos - curPos;
      newForceDir.Normalize();
      var newRigidBody = newBullet.GetComponent<Rigidbody2D>();
      newRigidBody.AddForce(newForceDir * push);

      var newPlayerBulletScript = newBullet.GetComponent<PlayerBullet>();
      // Spawned bullets inherit this bullet's damage.
      newPlayerBulletScript.damage = damage;
    }
  }

  public override void OnCollisionEnter2D(Collision2D collision)
  {
    if (collision.transform.tag == "Enemy")
    {
      collision.transform.GetComponent<EnemyScript>().DoDamage(damage);
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = collision.contacts[0].point;

      Audio.playHit();
      Remove();
    }
    else if(collision.transform.tag != "Bullet")
    {
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = collision.contacts[0].point;
      Audio.playHit();
      Remove();
    }

  }
}
