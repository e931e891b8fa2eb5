/*
 * Player bullet that also clears enemy shots: it removes any EnemyBullet it touches, survives, and
 * is pushed away from the contact.
 */
using UnityEngine;
using System.Collections.Generic;

//defend bullet parameters
public class PlayerDefendBullet : PlayerBullet
{
    public float wallPush = 5;

    //hit collision
    public override void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Enemy")
        {
            collision.transform.GetComponent<EnemyScript>().DoDamage(damage);

            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;

            Audio.playHit();
            Remove();
        }
        else if (collision.transform.tag == "Bullet")
        {
            // Bullets without an EnemyBullet component, such as other player bullets, are left
            // alone, and this bullet carries on.
            EnemyBullet bullet = collision.transform.GetComponent<EnemyBullet>();
            if (bullet != null)
            {
                bullet.Remove();
                // The push uses the negated contact normal, scaled by wallPush.
                body.AddForce(-collision.contacts[0].normal * wallPush);
            }
        }
        else if (collision.transform.tag != "Bullet")
        {
            // Any other tag reaching this point is treated as a wall: hit effect, sound and
            // removal.
            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;

            Audio.playHit();
            Remove();
        }
    }
}
