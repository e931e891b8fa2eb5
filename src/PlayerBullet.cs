/*
 * Base player bullet: Start caches the body and collider and starts a timeToLive countdown. Any
 * contact except another bullet spawns the wallHit effect, plays a hit sound and removes the
 * bullet, damaging enemies first. Subclasses change the contact rule or the removal animation
 * through the virtual methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//bullet prefab base class. inherit from this class for special bullet
public class PlayerBullet : MonoBehaviour
{
    public float timeToLive = 10.0f;
    /// <summary>
    /// Hidden from the Inspector; at the default of 0, hits deal no damage.
    /// </summary>
    [HideInInspector]
    public float damage = 0;

    //通用参数
    [Header("通用参数 : ")]
    [Space(10)]

    public float scaleTime = 0;

    protected Rigidbody2D body;
    protected Collider2D collider;

    public Object wallHit;

    public Rigidbody2D GetRigidbody2D()
    {
        return body;
    }

    public virtual void Start()
    {
        body = GetComponent<Rigidbody2D>();
        collider = GetComponent<Collider2D>();

        StartCoroutine(SelfDestructCoroutine());
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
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
            GameObject hit = Instantiate(wallHit) as GameObject;
            hit.transform.position = collision.contacts[0].point;

            Audio.playHit();
            Remove();
        }
    }

    /// <summary>
    /// Removal runs through the overridable coroutine so subclasses can animate before destroying.
    /// </summary>
    public void Remove()
    {
        StartCoroutine(RemovingCoroutine());
    }

    IEnumerator SelfDestructCoroutine()
    {
        yield return new WaitForSeconds(timeToLive);
        Remove();
    }

    protected virtual IEnumerator RemovingCoroutine()
    {      
        // Stopping the body and disabling the collider keep the bullet from touching anything else
        // before Destroy takes effect at the end of the frame.
        body.velocity = Vector2.zero;
        collider.enabled = false;
        Destroy(gameObject);
        yield break;
    }
}
