/*
 * Piercing trigger bullet: it damages each enemy it passes and keeps flying, and is removed on
 * touching anything not tagged Enemy, Bullet, PowerUp or Heart.
 */
using UnityEngine;
public class PlayerSniperBullet : PlayerBullet
{
  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.tag == "Enemy")
    {
      other.transform.GetComponent<EnemyScript>().DoDamage(damage);
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = transform.position;
    }
    else if (other.tag != "Bullet" && other.tag != "PowerUp" && other.tag != "Heart")
    {
      var hitClone = Instantiate(wallHit) as GameObject;
      hitClone.transform.position = transform.position;
      Remove();
    }
    
    
  }
}
