/*
 * Fires fans of bullets at a target for an enemy, copying its settings in Start from the
 * EnemyWeapon on the owner's weapon object. Update runs the reload timer or advances the shot
 * timer. Shoot is called by the owner each frame and fires only when the weapon is reloaded, the
 * shot interval has passed and a target lies within range. After BecomePlayerFriend it aims at the
 * nearest enemy and fires the player's standard bullet.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour {

	[Header("子弹相关 : ")]
	[Space(10)]

	public Object		bulletObject;
	public float 		speed;
	public int			bulletCount;

	[Header("武器配置 : ")]
	[Space(10)]

	public float 		spread;
	public float 		damage;
	public float 		timeBetweenShots;
	public int			ammo;
	public float		reloadTime;
	public float		angleBetweenBullets;
	public float 		knockback;
	public float 		shiftPerShot;
	public float 		bulletWeight = 1;
	private int 		currentAmmo;
	private float 		currentShift;
	private float 		shotTimer;
	private float 		reloadTimer;
	/// <summary>
	/// Starts true, so a full reloadTime passes before the first shot.
	/// </summary>
	private bool 		reloading = true;
	public bool 		isPlayerFriend;
	private Transform	_player;

	private Transform player {
		get {
			// Any target at or beyond this distance is dropped, and Shoot skips that frame.
			float MaxShotRange = 8f;	//最大射击距离 :: 若目标的当前距离比此距离远，则放弃射击

			//若 是我方友军
			if( isPlayerFriend && _player != null ) {

				//且目标已被消灭
				if( _player.tag != "Enemy" ) { 
					_player = null;
				//依旧追踪敌人
				} else {
					_player = Global.self.GetNearestEnemy().transform;
				}

			}

			//若目标为空
			if( _player == null ) {

				GameObject Target = null;

				if( isPlayerFriend ) {
					Target = Global.self.GetNearestEnemy();
				} else {
					Target = GameObject.FindGameObjectWithTag("Player");
				}

				if( Target != null ) {
					_player = Target.transform;

					float DistanceToPlayer = Vector3.Distance( _player.position, transform.position );
					if( DistanceToPlayer >= MaxShotRange ) {
						_player = null;
					}
				} else {
					_player = null;
				}

			} else {
				float DistanceToPlayer = Vector3.Distance( _player.position, transform.position );
				if( DistanceToPlayer >= MaxShotRange ) {
					_player = null;
				}
			}

			return _player;
		}
	}

	private void ResetPlayer() {
		_player = null;
	}

	void Start () {
		EnemyWeapon ownerWeapon = GetComponent<EnemyScript>().weapon.GetComponent<EnemyWeapon>();
		bulletObject = ownerWeapon.bulletObject;
		speed = ownerWeapon.speed;
		spread = ownerWeapon.spread;
		damage = ownerWeapon.damage;
		timeBetweenShots = ownerWeapon.timeBetweenShots;
		bulletCount = ownerWeapon.bulletCount;
		bulletWeight = ownerWeapon.bulletWeight;
		angleBetweenBullets = ownerWeapon.angleBetweenBullets;
		knockback = ownerWeapon.knockback;
		ammo = ownerWeapon.ammo;
		currentAmmo = ammo;
		reloadTime = ownerWeapon.reloadTime;
		shiftPerShot = ownerWeapon.shiftPerShot;
		isPlayerFriend = false;
	}

	public void BecomePlayerFriend() {
		isPlayerFriend = true;
		ResetPlayer();
		// Resources.Load only finds the prefab if it sits at this path inside a Resources folder.
		bulletObject = Resources.Load<Object>("Prefabs/PlayerBullet/StandardBullet");
	}

	void Update () {
		//reload
		if( reloading ) {
			reloadTimer += Time.deltaTime;
			if( reloadTimer > reloadTime ) {
				reloadTimer = 0;
				reloading = false;
				currentAmmo = ammo;
				currentShift = 0;
			}
		} else {
			shotTimer += Time.deltaTime;
		}
	}

	public virtual float Shoot() {
		if( reloading || shotTimer < timeBetweenShots || player == null ) {
			return 0;
		}

		//reset the last shooting timer
		shotTimer = 0;

		//shooting
		Vector3 p = player.position;
		Vector2 dir = p - transform.position;
		float ang = Random.Range(-spread, spread);
		// Centres the fan on the aim: with bulletCount 3 and angleBetweenBullets 10, the start is
		// 10 degrees below the random spread offset, giving -10, 0 and +10.
		ang -= (bulletCount-1) * 0.5f * angleBetweenBullets;
		for( int i = 0; i < bulletCount; i++ ) {
			//create bullet
			GameObject go = Instantiate(bulletObject) as GameObject;
			Transform trans = go.transform;
			trans.position = transform.position;
			
			//add force on it
			float shiftAng = (ang + i*angleBetweenBullets) + currentShift;
			// The shift grows with each bullet rather than each shot, wraps at 360, and resets to
			// zero on reload.
			currentShift = (currentShift+shiftPerShot)%360;
			Vector2 v = Quaternion.AngleAxis(shiftAng, Vector3.forward) * dir;
			Rigidbody2D rigidBullet = trans.GetComponent<Rigidbody2D>();
			rigidBullet.mass = bulletWeight;
			rigidBullet.AddForce(v.normalized * speed);
			
			//assign bullet damage
			PlayerBullet playerBullet = trans.GetComponent<PlayerBullet>();
			playerBullet.damage = damage;
		}
		Audio.playShot();

		//reloading?
		if( ammo != 0 ) {
			currentAmmo -= 1;
			if( currentAmmo == 0 ) {
				reloading = true;
			}
		}
		// The knockback goes back to the caller; when no shot was fired, zero is returned instead.
		return knockback;
	}
	
}
