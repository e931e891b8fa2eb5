/*
 * Player bullet that bounces off walls, losing wallDamage health per bounce; it is removed on an
 * enemy hit or once its health drops below zero.
 */
using UnityEngine;

//bound bullet parameters
public class PlayerBoundBullet : PlayerBullet
{
    [Header("碰到墙的表现相关 : ")]
    [Space(10)]
    public float wallDamage = 1;
    public float wallPush = 5;
    public float health = 1;
    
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
        else if (collision.transform.tag != "Bullet")
        {
            // With health 1 and wallDamage 1, the first bounce leaves 0 and the bullet survives;
            // the second leaves -1 and removes it.
            body.AddForce(collision.contacts[0].normal * wallPush);
            health -= wallDamage;

            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;

            Audio.playHit();

            if (health < 0.0f)
                Remove();
        }
    }
}
