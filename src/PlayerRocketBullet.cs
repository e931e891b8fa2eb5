/*
 * Rocket bullet that keeps accelerating along its facing and explodes on contact with anything not
 * tagged Bullet. On removal it applies distance-scaled damage and knockback to every enemy in
 * range that has a clear line to the blast.
 */
using System.Collections;
using UnityEngine;

public class PlayerRocketBullet : PlayerBullet
{
  public float acceleration;
  public float explosionDistance;

  public float minDamage;
  public float maxKnockback, minKnockback;

  private void Update()
  {
    // Scaling by deltaTime keeps the thrust per second steady across frame rates, since this runs
    // in Update.
    body.AddForce(transform.right * acceleration * Time.deltaTime);
  }

  public override void OnCollisionEnter2D(Collision2D collision)
  {
    // Any contact whose tag is not Bullet, enemies included, takes this branch.
    if (collision.transform.tag == "Enemy" || collision.transform.tag != "Bullet")
    {
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = collision.contacts[0].point;

      Global.self.makeExplosion().rocketExplosion(transform.position, explosionDistance);
      Audio.playExplosion();

      Global.self.setCameraShake(7);

      Remove();
     
    }
  }

  protected override IEnumerator RemovingCoroutine()
  {
    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
    int layerMask = 0;
    layerMask |= 1 << LayerMask.NameToLayer("Enemies");
    layerMask |= 1 << LayerMask.NameToLayer("Metaballs");
    foreach (GameObject e in enemies)
    {
      float distance = Vector2.Distance(transform.position, e.transform.position);
      if (distance > explosionDistance)
      {
        continue;
      }

      Vector3 dir = e.transform.position - transform.position;
      // The ray stops at the first collider on the Enemies or Metaballs layer; if that collider is
      // not tagged Enemy, this target counts as blocked.
      var hit = Physics2D.Raycast(transform.position, dir, explosionDistance, layerMask);
      if (hit.collider != null && hit.transform.tag != "Enemy")
      {
        continue;
      }

      // Damage falls linearly from full at the centre to minDamage at the edge: damage 10,
      // minDamage 2, range 4 and distance 1 give 2 + 8 × 0.75 = 8; knockback below scales the same
      // way.
      float newDamage = minDamage + (damage - minDamage) * (1 - distance / explosionDistance);
      e.GetComponent<EnemyScript>().DoDamage(newDamage);

      float newKnockback = minKnockback + (maxKnockback - minKnockback) * (1 - distance / explosionDistance);
      Rigidbody2D body = e.GetComponent<Rigidbody2D>();
      if (body != null)
      {
        body.AddForce(dir.normalized * newKnockback);
      }
    }

    yield return StartCoroutine(base.RemovingCoroutine());
  }
}
