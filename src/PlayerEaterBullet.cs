/*
 * Grows a piercing trigger bullet each time it passes through an enemy, dealing 1 damage per
 * enemy. When it touches anything not tagged Bullet, it removes itself and bursts into one extra
 * bullet per enemy hit. The burst fans out around the direction back toward the last enemy
 * touched.
 */
using UnityEngine;

public class PlayerEaterBullet : PlayerBullet
{
  public Object extraBulletPrefab;
  /// <summary>
  /// Counts the enemies passed through so far; this sets the burst's bullet count, its damage floor
  /// and its size.
  /// </summary>
  private float hitEnemyCount;

  public float scaleFactor = 0.2f;
  public float wallPush = 5f;
  public int angle = 30;
  public int offsetScale = 1;
  /// <summary>
  /// Stays Vector3.zero until an enemy is hit, and the wall branch reads zero as nothing to spawn.
  /// </summary>
  private Vector3 hitPosForEnemy = Vector3.zero;

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.tag == "Enemy")
    {
      other.transform.GetComponent<EnemyScript>().DoDamage(1);

      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = transform.position;
      Audio.playHit();

      hitPosForEnemy = other.transform.position;

      transform.localScale *= 1.0f + scaleFactor;
      hitEnemyCount += 1;

    }

    else if (other.tag != "Bullet")
    {
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = transform.position;

      Audio.playHit();

      Remove();

      if (hitPosForEnemy == Vector3.zero)
      {
        return;
      }

      if (extraBulletPrefab != null)
      {

        // Float division centres the fan: 3 hits at 30 degrees give angles of -45, -15 and 15.
        float startAngle = -(hitEnemyCount / 2.0f) * angle;

        for (int i = 0; i < hitEnemyCount; ++i)
        {
          Vector3 curPos = transform.position;
          Vector3 dir = hitPosForEnemy - curPos;
          dir.Normalize();
          var newBullet = Instantiate(extraBulletPrefab) as GameObject;

          CircleCollider2D bulletCollider = newBullet.GetComponent<CircleCollider2D>();
          var clonBulletRadios = bulletCollider.radius;
          newBullet.transform.position = curPos + dir * clonBulletRadios * offsetScale;

          newBullet.transform.RotateAround(curPos, Vector3.forward, startAngle + angle * i);

          Vector3 newForceDir = newBullet.transform.position - curPos;
          newForceDir.Normalize();
          var newRigidBody = newBullet.GetComponent<Rigidbody2D>();
          newRigidBody.AddForce(newForceDir * wallPush);


          var newPlayerBulletScript = newBullet.GetComponent<PlayerBullet>();
          // Damage is the larger of this bullet's damage and the hit count; with 3 hits and
          // scaleFactor 0.2 the scale multiplier is 1 + 3 × 0.2 = 1.6.
          newPlayerBulletScript.damage = damage > hitEnemyCount ? damage : hitEnemyCount;
          newBullet.transform.localScale *= 1 + hitEnemyCount * scaleFactor;
        }
      }

    }
  }

}
