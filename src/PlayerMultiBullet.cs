/*
 * Splits on striking an enemy: the bullet damages it, removes itself and spawns bulletCount copies
 * at the contact point, each pushed outward in a fan around the surface normal. Other contacts not
 * tagged Bullet just remove it.
 */
using UnityEngine;

public class PlayerMultiBullet : PlayerBullet
{
  public Object extraBulletPrefab;
  public float wallPush = 5f;
  public int bulletCount = 1;
  public int angle = 30;
  public int offsetScale = 1;

  public override void  OnCollisionEnter2D(Collision2D collision)
  {
    if (collision.transform.tag == "Enemy")
    {
      collision.transform.GetComponent<EnemyScript>().DoDamage(damage);
      var hitClone = Instantiate(wallHit) as GameObject;

      hitClone.transform.position = collision.contacts[0].point;

      Audio.playHit();
      Remove();

      if (extraBulletPrefab != null)
      {
        // Integer division: 3 bullets at 30 degrees start at -30, giving -30, 0 and 30, while 4
        // give -60 to 30, one step off-centre.
        float startAngle = -(bulletCount / 2) * angle;

        for (int i = 0; i < bulletCount; ++i)
        {
          var newBullet = Instantiate(extraBulletPrefab) as GameObject;

          Vector3 normal = collision.contacts[0].normal;
          Vector3 contactsPoint = collision.contacts[0].point;

          CircleCollider2D bulletCollider = newBullet.GetComponent<CircleCollider2D>();

          var clonBulletRadios = bulletCollider.radius;

          // Placing the copy two radii out along the normal before rotating it about the contact
          // point sets both where it appears and, through the offset taken below, the direction it
          // is pushed.
          newBullet.transform.position = contactsPoint + normal * clonBulletRadios * 2.0f * offsetScale;

          newBullet.transform.RotateAround(contactsPoint, Vector3.forward, startAngle + angle* i);

          Vector3 newForceDir = newBullet.transform.position - contactsPoint;
          newForceDir.Normalize();

          var newRigidBody = newBullet.GetComponent<Rigidbody2D>();
          newRigidBody.AddForce(newForceDir * wallPush);


          var newPlayerBulletScript = newBullet.GetComponent<PlayerBullet>();
          newPlayerBulletScript.damage = damage;
        }
      }

    }
    else if (collision.transform.tag != "Bullet")
    {
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = collision.contacts[0].point;
      Audio.playHit();
      Remove();
    }
  }
}
