/*
 * Drives one enemy's life: it scales in from zero, shoots every frame through an EnemyWeapon it
 * adds to itself, bounces and loses health on walls, and plays a shrinking death that may drop a
 * powerup. The dead flag starts true and clears only when scale-in completes, so damage, shooting
 * and health checks wait until then; removal sets it again. BecomePlayerFriend moves the enemy to
 * the player's side and passes the change on to its weapon.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour {

	[Header("敌人种类与武器相关 : ")]
	[Space(10)]

	public EnemyName enemyName;
	public Transform weapon;
	private float scaleTimer;
	private Vector2 finalScale;
	private bool scaled;
	private Rigidbody2D body;
	private EnemyWeapon weaponScript;

	[Header("死亡相关 : ")]
	[Space(10)]

	public Object deadParticles;
	private bool dead = true;
	public float health = 1;
	private bool isPlayerFriend;

	[Header("碰到墙的表现相关 : ")]
	[Space(10)]
	public float wallDamage = 0.1f;
	public float wallPush = 50;
	public float initialMove = 20;

	[Header("缩放相关 : ")]
	[Space(10)]
	public float scaleTime = 0.5f;

	void Awake () {
		finalScale = transform.localScale;
		transform.localScale = Vector2.zero;
		body = GetComponent<Rigidbody2D>();
		if( weapon != null ) {
			// The added EnemyWeapon copies its settings from the EnemyWeapon on the weapon object
			// in its own Start.
			weaponScript = gameObject.AddComponent<EnemyWeapon>();
		}
		isPlayerFriend = false;
	}

	void Start () {
		if( Global.self.playerInstance == null ) {
			body.AddForce(Random.insideUnitCircle * initialMove);
		} else {
			Vector2 dir = (Global.self.playerInstance.position - transform.position).normalized;
			// Pushes the enemy away from the player; with no player the push goes in a random
			// direction.
			body.AddForce(-dir * initialMove);
		}
	}

	void Update () {
		CheckShooting();
		CheckScale();
		CheckHealth();
		Wobble();
	}

	//bounce on walls and take damage
	void OnCollisionEnter2D (Collision2D collision) {
		// Walls are on the Metaballs layer. The push follows the contact normal, so the enemy is
		// driven back off the wall.
		if( collision.gameObject.layer == LayerMask.NameToLayer("Metaballs") ) {
			body.AddForce(collision.contacts[0].normal * wallPush);
			health -= wallDamage;
		}
	}

	void Wobble () {
		transform.Rotate(0, 0, 0.5f);
	}

	/*========DAMAGE-RELATED FUNCTIONS========*/
	
	public void DoDamage( float damage ) {
		if( dead ) {
			return;
		}
		health -= damage;
	}

	/*========ENEMY BECOME FRIEND========*/

	public void BecomePlayerFriend() {
		isPlayerFriend = true;

		gameObject.layer = LayerMask.NameToLayer("Player");
		gameObject.tag = "Friend";

		Global.self.removeEnemyFromList(transform);

		if( weaponScript != null ) {
			weaponScript.BecomePlayerFriend();
		}
	}

	/*========DEATH-RELATED FUNCTIONS========*/

	void CheckHealth() {
		if( dead ) { 
			return;
		}
		if( health <= 0 ) {
			Remove();
		}
	}

	public void Remove() {
		StartCoroutine(RemovingCoroutine(0f));
	}

	public void Remove( float delay ) {
		StartCoroutine(RemovingCoroutine(delay));
	}

	/*========SHOOTING-RELATED FUNCTIONS========*/

	void CheckShooting() {
		if( dead || weaponScript == null ) {
			return;
		}
		weaponScript.Shoot();
	}

	/*========SCALING-RELATED FUNCTIONS========*/

	void CheckScale() {
		if( scaled ) {
			return;
		}
		// Sine easing: at half of scaleTime, t is sin(π/4) ≈ 0.71, so the enemy reaches about 71%
		// of its final scale early and slows near the end.
		float t = Mathf.Sin((scaleTimer/scaleTime) * Mathf.PI * .5f);
		transform.localScale = Vector2.Lerp(Vector2.zero, finalScale, t);
		// MoveTowards stops at scaleTime, so the exact equality below is eventually reached.
		scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);
		if( scaleTimer == scaleTime ) {
			scaled = true;
			dead = false;
			GetComponent<Collider2D>().enabled = true;
		}
	}

	IEnumerator RemovingCoroutine( float delay ) { 
		dead = true;
		yield return new WaitForSeconds(delay);
		scaled = true;
		float scaleTimer = 0;
		Vector3 initialScale = transform.localScale;
		// The body and collider are removed first so the shrinking enemy no longer moves or
		// collides.
		Destroy (body);
		GetComponent<Collider2D>().enabled = false;
		GameObject deadGo = Instantiate(deadParticles) as GameObject;
		deadGo.transform.position = transform.position;
		Audio.playEnemyPop();
		while(scaleTimer < scaleTime) {
			scaleTimer += Time.deltaTime;
			float t = Mathf.Sin((scaleTimer/scaleTime) * Mathf.PI * .5f);
			transform.localScale = Vector2.Lerp(initialScale, Vector2.zero, t);
			yield return null;
		}
		Global.self.removeEnemyFromList(transform);
		// Destroy takes effect at the end of the frame, so transform.position is still readable
		// below.
		Destroy (gameObject);

		//生成道具
		float randomRatio = Random.Range(0.0f, 1.0f);
		// Up to level 10 the drop chance is fixed at one half, and nothing drops while guiding;
		// later levels use enemyGeneratePowerupRatio.
		if (Global.self.curLevelCount <= 10) {
			if(Global.self.IsInGuiding()) {
				yield break;
			}
			if(randomRatio <= 0.5f) {
				Global.self.CreatePowerupInPos(transform.position);
			}
		} else if(randomRatio <= Global.self.enemyGeneratePowerupRatio) {
			Global.self.CreatePowerupInPos(transform.position);
		}
	}

	public bool IsDead()
	{
		return dead;
	}
	
}
