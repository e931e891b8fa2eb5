/*
 * Continuous laser beam: while live, it damages every enemy inside its trigger by damage ×
 * hitScale per second. Every emitEachMax seconds it plays hit particles where a raycast from
 * originPoint along rayDirection meets those enemies. It stays alive only while positionParticles
 * keeps resetting its timer; otherwise, after timeToLive, it shrinks away. A wobble coroutine
 * pulses its thickness until removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerBullet_Laser : PlayerBullet
{
    public float djorgingAmount;
    public float djorgingTime = 0.1f;
    public float hitScale = 1;

    [HideInInspector]
    public Vector2 originPoint;
    [HideInInspector]
    public Vector2 rayDirection;

    float timer;
    [HideInInspector]
    public bool live = true;
    public Object laserHit;
    float emitEach;

    public float emitEachMax = 0.2f; //发射粒子的时间间隔，单位秒
    List<EnemyScript> enemies = new List<EnemyScript>();

    GameObject wallHitGo;//击中墙时候的 粒子系统
    GameObject laserHitGo;//击中敌人时候的 粒子系统

    /// <summary>
    /// Skips the base Start, so no self-destruct coroutine runs; the local timer replaces it, and
    /// Update fetches the collider instead.
    /// </summary>
    public override void Start()
    {
        timer = timeToLive;

        StartCoroutine(DjorgingCoroutine());
    }

    void Update()
    {
        collider = GetComponent<Collider2D>();

        timer -= Time.deltaTime;
        if (timer < 0 && live)
        {
            Remove();
        }

        // emitEach cycles from emitEachMax down past zero; particles are emitted only on the frame
        // it crosses zero, before it resets.
        if(emitEach <= 0)
        {
            emitEach = emitEachMax;
        }

        if(emitEach > 0)
        {
            emitEach -= Time.deltaTime;
        }

        if (live)
        {
            int layerMask = 1 << LayerMask.NameToLayer("Enemies");
            RaycastHit2D[] hits = Physics2D.RaycastAll(originPoint, rayDirection, 1000, layerMask);

            foreach (EnemyScript enemy in enemies)
            {
                if (enemy != null)
                {
                    // Scaled by frame time: damage 10 at 60 fps deals about 0.17 per frame, which
                    // is 10 per second.
                    enemy.DoDamage(damage * Time.deltaTime * hitScale);

                    foreach (RaycastHit2D hit in hits)
                    {
                        // Particles appear only where the ray reaches an enemy that is also in the
                        // trigger; a single reused object is moved there.
                        if(hit.transform == enemy.transform && emitEach <= 0)
                        {
                            if (laserHitGo == null)
                                laserHitGo = Instantiate(laserHit) as GameObject;
                            laserHitGo.transform.position = hit.point;
                            laserHitGo.GetComponent<ParticleSystem>().Emit(5);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// The trigger's enter and exit calls maintain the list of enemies the beam is touching.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            enemies.Add(other.transform.GetComponent<EnemyScript>());
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            enemies.Remove(other.transform.GetComponent<EnemyScript>());
        }
    }

    public void positionParticles(Vector2 pos)
    {
        // Each call keeps the beam alive for another timeToLive seconds.
        timer = timeToLive;

        if (emitEach <= 0)
        {
            if (wallHitGo == null)
                wallHitGo = Instantiate(wallHit) as GameObject;
            wallHitGo.transform.position = pos;
            wallHitGo.GetComponent<ParticleSystem>().Emit(15);
        }
    }

    /// <summary>
    /// Left empty so that contacts neither damage nor remove the beam; its damage comes from the
    /// trigger list.
    /// </summary>
    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }

    protected IEnumerator DjorgingCoroutine()
    {
        float minScale = transform.localScale.y;

        float scaleTimer = 0;

        while (live)
        {
            scaleTimer = Mathf.MoveTowards(scaleTimer, djorgingTime, Time.deltaTime);
            // The phase spans a full sine turn per djorgingTime, so the thickness swings between
            // minScale - djorgingAmount and minScale + djorgingAmount.
            float t = Mathf.Sin(scaleTimer * 4 / djorgingTime * Mathf.PI * 0.5f);
            float currScale = minScale + djorgingAmount * t;
            Vector3 newScale = new Vector3(transform.localScale.x, currScale, 1);
            transform.localScale = newScale;
           
            if (scaleTimer == djorgingTime)
            {
                scaleTimer = 0;

            }
            yield return null;
        }
    }

    protected override IEnumerator RemovingCoroutine()
    {
        live = false;
        collider.enabled = false;

        float scaleTimer = 0;
        Vector3 initialScale = transform.localScale;
        Vector2 end = new Vector2(initialScale.x, 0);
        // With the default scaleTime of 0 the loop is skipped and destruction starts at once;
        // otherwise the thickness eases to zero along a quarter sine.
        while (scaleTimer < scaleTime)
        {
            scaleTimer += Time.deltaTime;
            float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);
            transform.localScale = Vector2.Lerp(initialScale, end, t);
            yield return null;
        }
        // The beam and its particle objects are destroyed after a one-second delay.
        Destroy(this.gameObject, 1);
        Destroy(laserHitGo, 1);
        Destroy(wallHitGo, 1);
    }
}
