/*
 * Player bullet that converts a weakened enemy: an enemy at or below minHealth becomes the
 * player's friend, and any other enemy takes damage. The bullet is removed on any non-bullet
 * contact.
 */
using UnityEngine;

//defend bullet parameters
public class PlayerCheatBullet : PlayerBullet
{
    public int minHealth =  1;

    //hit collision
    public override void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Enemy")
        {
            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;


            Audio.playHit();
            Remove();

            EnemyScript scprt = collision.transform.GetComponent<EnemyScript>();
            // Health is checked before damage, so a hit that brings an enemy to minHealth does not
            // convert it; a later hit does.
            if (scprt.health <= minHealth)
            {
                collision.transform.GetComponent<EnemyScript>().BecomePlayerFriend();
            }
            else
            {
                collision.transform.GetComponent<EnemyScript>().DoDamage(damage);
            }
        }
        else if (collision.transform.tag != "Bullet")
        {
            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;

            Audio.playHit();
            Remove();
        }
    }
}
