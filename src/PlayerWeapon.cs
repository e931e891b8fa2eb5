/*
 * Fires a fan of bullets toward the mouse once the cooldown has passed and the shot is allowed. It
 * returns the weapon's knockback for a shot, or 0 when nothing fired. Each bullet gets a random
 * slot width, laid out centred on a random spread offset, plus a fixed even spacing. It also gets
 * a random speed and the weapon's mass and damage.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour {

	[Header("是否调试 : ")][Space(10)]
	public bool debug;
	
	[Header("子弹相关 : ")][Space(10)]
	public Object bulletObject;
	public int bulletCount;
	public float minSpeed;
	public float maxSpeed;
	public float minAngleBetweenBullets;
	public float maxAngleBetweenBullets;
	
	[Header("武器配置 : ")][Space(10)]
	public bool automatic;
	public float spread;
	public float damage;
	public float timeBetweenShots;
	public float knockback;
	public float angleBetweenBullets;
	public AudioClip sound;

	public float bulletWeight = 1;
	
	/// <summary>
	/// Seconds since the last shot; Update grows it and each shot resets it to 0.
	/// </summary>
	protected float timer;
	
	public virtual void Update()
	{
		timer += Time.deltaTime;
	}
	
	public virtual float Shoot(Vector3 mousePosition)
	{
		if (timer < timeBetweenShots)
		{
			return 0;
		}
		
		// Without debug or automatic fire, a shot needs Fire1 pressed in this very frame, so
		// holding the button fires only once.
		if (!debug && !automatic && !Input.GetButtonDown("Fire1"))
		{
			return 0;
		}
		
		timer = 0;
		
		Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
		Vector2 direction = mouseWorldPosition - transform.position;
		
		float baseAngle = Random.Range(-spread, spread);
		float[] anglePerBullets = new float[bulletCount];
			
		float sumAnglePerBullet = 0;
		for (int i = 0; i < bulletCount; ++i)
		{
			anglePerBullets[i] = Random.Range(minAngleBetweenBullets, maxAngleBetweenBullets);
			sumAnglePerBullet += anglePerBullets[i];
		}
		// Shifting back by half the summed slot widths centres the slots. Widths 4 and 6 give a
		// baseAngle of r - 5, which places the bullets at r - 3 and r + 2 before the fixed spacing
		// is added.
		baseAngle -= sumAnglePerBullet / 2;
		
		// Centres the fixed spacing: three bullets 10 degrees apart get offsets of -10, 0 and 10.
		// The 2.0f keeps the division in floats.
		float startAngle = -(bulletCount - 1) / 2.0f * angleBetweenBullets;
		for (int i = 0; i < bulletCount; ++i)
		{
			GameObject bulletInstance = Instantiate(bulletObject) as GameObject;
			Transform bulletTransform = bulletInstance.transform;
			bulletTransform.position = transform.position;
			
			float projAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			bulletTransform.rotation = Quaternion.AngleAxis(projAngle, Vector3.forward);
			
			float randomAngle = baseAngle + anglePerBullets[i] / 2 + (i * angleBetweenBullets + startAngle);
			baseAngle += anglePerBullets[i];
			Vector2 shootDirection = Quaternion.AngleAxis(randomAngle, Vector3.forward) * direction;
			
			float speed = Random.Range(minSpeed, maxSpeed);
			
			Rigidbody2D rb2d = bulletTransform.GetComponent<Rigidbody2D>();
			rb2d.mass = bulletWeight;
			rb2d.AddForce(shootDirection.normalized * speed);
			
			PlayerBullet projectile = bulletTransform.GetComponent<PlayerBullet>();
			projectile.damage = damage;
		}
		
		Audio.self.source.PlayOneShot(sound, 0.5f);
		
		if (debug)
		{
			Debug.DrawLine(transform.position, mouseWorldPosition, Color.red, 0.5f);
		}
		return knockback;
	}
}
