/*
 * Heal pickup that grows in with a sine-eased scale, turns collidable after waitBeforeEnabling,
 * and after waitBeforeGoingToPlayer stops its physics and moves toward the Player-tagged object
 * each frame. Hitting the Metaballs layer pushes it back and drains health; at zero it shrinks
 * away and Global spawns a replacement. Remove plays the same shrink, then destroys the object.
 */
using UnityEngine;
using System.Collections;

//治疗道具
public class HeartScript : MonoBehaviour
{

    [Header("通用配置 : ")]
    [Space(10)]
    [Range(0, 255)]
    public int alpha = 235;	// 治疗包出生时透明度

    public float scaleTime = 0.5f;	// 动画时间
    public float waitBeforeEnabling = 1f;	// 动画完成后等待碰撞启用的时间
    /// <summary>
    /// Also serves as durability: each wall hit subtracts wallDamage from it.
    /// </summary>
    public float health = 10;     //治疗量
    public float waitBeforeGoingToPlayer = 3f;    //持续时间

    [Header("碰到墙的表现相关 : ")]
    [Space(10)]
    public float wallDamage = 0.1f;			// 碰到墙时受到的改变量

    public float wallPush = 50f;			// 碰到墙时所受到的推力
    public float movingToPlayerSpeed;       //朝向玩家方向的速度


    [HideInInspector]
    public bool active = false;	// 治疗包是否在地图上

    private Rigidbody2D body;       //治疗包的Rigibody2D组件
    private Transform player;       //玩家的transform；

    /// <summary>
    /// StartCoroutine runs the coroutine up to its first yield before body is assigned; the
    /// coroutine touches body only after its waits.
    /// </summary>
    void Start()
    {
        StartCoroutine(EnablingCoroutine());
        body = GetComponent<Rigidbody2D>();
        active = false;
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void OnCollisionEnter2D(Collision2D other)//碰撞检测
    {
        // Collisions are ignored while this component is disabled.
        if (!enabled) return;

        if (other.gameObject.layer == LayerMask.NameToLayer("Metaballs"))	// 碰到墙会降血并产生反弹
        {
            // Pushes the pickup away along the first contact's normal.
            body.AddForce(other.contacts[0].normal * wallPush);	// 反弹

            health -= wallDamage;					// 掉血

            if (health <= 0)							// 相撞过多摧毁
            {
                StartCoroutine(Respawn());
            }
        }
    }





    //移除治疗包
    public void Remove()
    {
        StartCoroutine(RemovingCoroutine());
    }

    //重生治疗包
    IEnumerator Respawn()
    {

        yield return StartCoroutine(RemovingCoroutine());

        //调用Global脚本的CreateHeart()方法
        Global.self.CreateHeart();
    }


    //
    // 存在信号
    //
    IEnumerator EnablingCoroutine()
    {
        SpriteRenderer rend = GetComponentInChildren<SpriteRenderer>();

        Color original = rend.color;
        Color newColor = original;
        newColor.a = alpha / 255f;
        rend.color = newColor;

        //放大动画
        Vector3 finalScale = transform.localScale;	// 最终大小
        transform.localScale = Vector2.zero;		// 初始大小
        float scaleTimer = 0;                       //计时器
        while (true)
        {
            // Once the grow animation ends: wait, then enable the collider and restore the colour.
            // After the second wait, the child circle collider is disabled and the body is frozen
            // as kinematic. The heart then moves toward the player every frame until the player
            // object is gone.
            if (scaleTimer >= scaleTime)
            {
                yield return new WaitForSeconds(waitBeforeEnabling);  //等待
                active = true;  //判断变量
                rend.color = original;  //恢复原理初始颜色
                GetComponent<Collider2D>().enabled = true;  //启用collider2D组件
                yield return new WaitForSeconds(waitBeforeGoingToPlayer);
                transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
                body.velocity = Vector2.zero;
                body.isKinematic = true;
                while (player != null)
                {
                    transform.position = Vector2.MoveTowards(transform.position, player.position, movingToPlayerSpeed * Time.deltaTime);
                    yield return null;
                }
            }

            scaleTimer += Time.deltaTime;

            // Sine easing: halfway through scaleTime, t is about 0.71, so the heart reaches most
            // of its size early.
            float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);

            transform.localScale = Vector2.Lerp(Vector2.zero, finalScale, t);

            yield return null;
        }
    }



    /// <summary> 销毁动画 </summary>
    IEnumerator RemovingCoroutine()
    {
        // Shrinks over scaleTime with the same sine easing, then destroys the object; the collider
        // is disabled first so nothing hits it during the shrink.
        float scaleTimer = 0;                       //计时器

        Vector3 initialScale = transform.localScale; // 初始大小

        GetComponent<Collider2D>().enabled = false;  //禁用collider2D组件

        // 缩小动画
        while (scaleTimer < scaleTime)
        {
            scaleTimer += Time.deltaTime;

            float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);

            transform.localScale = Vector2.Lerp(initialScale, Vector2.zero, t);

            yield return null;
        }

        // 销毁
        Destroy(gameObject);

        yield break;
    }
}
