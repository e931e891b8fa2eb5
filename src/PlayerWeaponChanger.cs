/*
 * Keeps one weapon component on the player and swaps it for timed powerups. Setting currentWeapon
 * takes an instantiated weapon object and replaces the player's PlayerWeapon or PlayerWeapon_Laser
 * with a new component of the same kind. It copies the object's settings and then destroys the
 * object. Setting currentBullet gives the chosen bullet prefab to a normal weapon, or reinstalls
 * the default weapon if a laser is fitted. Update reverts either powerup to its default once its
 * timer runs out.
 */
using UnityEngine;

public class PlayerWeaponChanger : MonoBehaviour {

	[Header("默认武器 : ")][Space(10)]
	public Object defaultWeapon;
	
	[Header("默认子弹 : ")][Space(10)]
	public Object defaultBullet;
	
	private Object _currentBullet;
	
	[Header("更换武器时间相关 : ")][Space(10)]
	public float powerupWeaponTime = 10f;

	private float powerupWeaponTimer;
	private bool powerupWeapon;

	[Header("更换子弹时间相关 : ")][Space(10)]
	public float powerupBulletTime = 10f;

	private float powerupBulletTimer;
	private bool powerupBullet;

	/// <summary>
	/// The stored prefab is kept even while a laser is fitted, so the next non-laser weapon picks
	/// it up.
	/// </summary>
	public Object currentBullet
	{
		set{ 
			_currentBullet = value;

			PlayerWeapon_Laser playerWeaponLaser = this.gameObject.GetComponent<PlayerWeapon_Laser>();
			if(playerWeaponLaser == null)
			{
				PlayerWeapon playWeapon = this.gameObject.GetComponent<PlayerWeapon>();
				playWeapon.bulletObject = value;

			}
			else
			{
				GameObject weapon = Instantiate(this.defaultWeapon) as GameObject;
				currentWeapon = weapon;
			}


		}
		get{
			return _currentBullet;
		}
	}

	public GameObject currentWeapon{
		set{
			Destroy(GetComponent<PlayerWeapon_Laser>());
			Destroy(GetComponent<PlayerWeapon>());
			
			GameObject gameObjectWeapon = value;
			PlayerWeapon weaponPref = gameObjectWeapon.GetComponent<PlayerWeapon>();
			
			PlayerWeapon weapon;
			
			bool isLaser = false;
			
			// This is an exact type match, so only a PlayerWeapon_Laser prefab produces a laser
			// component.
			if(weaponPref.GetType() == typeof(PlayerWeapon_Laser))
			{
				weapon = this.gameObject.AddComponent<PlayerWeapon_Laser>();
				isLaser = true;
			}
			else
			{
				weapon = this.gameObject.AddComponent<PlayerWeapon>();
				isLaser = false;
			}
			
			weapon.automatic = weaponPref.automatic;
			weapon.minSpeed = weaponPref.minSpeed;
			weapon.maxSpeed = weaponPref.maxSpeed;
			weapon.spread = weaponPref.spread;
			weapon.damage = weaponPref.damage;
			weapon.bulletWeight = weaponPref.bulletWeight;
			weapon.timeBetweenShots = weaponPref.timeBetweenShots;
			weapon.bulletCount = weaponPref.bulletCount;
			weapon.minAngleBetweenBullets = weaponPref.minAngleBetweenBullets;
			weapon.maxAngleBetweenBullets = weaponPref.maxAngleBetweenBullets;
			weapon.knockback = weaponPref.knockback;
			weapon.sound = weaponPref.sound;
			
			// A laser keeps its own beam prefab. Every other weapon fires the current bullet, so a
			// bullet powerup carries over when the weapon changes.
			if(isLaser)
			{
				weapon.bulletObject = weaponPref.bulletObject;
			}
			else
			{
				weapon.bulletObject = _currentBullet;
			}
			
			weapon.angleBetweenBullets = weaponPref.angleBetweenBullets;
			
			// The instance only carries settings, so it is not needed once they are copied.
			Destroy(value);

		}
	}

	void Awake()
	{
		// Set before currentWeapon so that the setter copies the default bullet into the first
		// weapon.
		_currentBullet = defaultBullet;
		
		gameObject.AddComponent<PlayerWeapon>();
		GameObject weapon = Instantiate(defaultWeapon) as GameObject;
		currentWeapon = weapon;

		currentBullet = defaultBullet;
	}
	
	void Update ()
	{
		// The timers only advance while a powerup is active; the Choose methods reset them to 0.
		if(!powerupWeapon && !powerupBullet)
			return;
		
		this.powerupWeaponTimer += Time.deltaTime;
		
		// Weapon expiry uses > while bullet expiry uses >=; both then turn the laser off.
		if(this.powerupWeaponTimer > this.powerupWeaponTime && powerupWeapon)
		{
			GameObject weapon = Instantiate(defaultWeapon) as GameObject;
			currentWeapon = weapon;
			
			powerupWeapon = false;
			
			PlayerScript player = this.GetComponent<PlayerScript>();
			player.turnOffLaser();
		}

		this.powerupBulletTimer += Time.deltaTime;
		
		if(this.powerupBulletTimer >= this.powerupBulletTime && powerupBullet)
		{
			currentBullet = defaultBullet;
			powerupBullet = false;
			
			PlayerScript player = this.GetComponent<PlayerScript>();
			player.turnOffLaser();
		}
	}

	public void OnDestroy()
	{

	}

	public void ChooseUniqueWeapon(int weaponIndex)
	{	
		currentWeapon = GetUniqueWeaponObject(weaponIndex);
		powerupWeapon = true;
		this.powerupWeaponTimer = 0f;

	}

	public GameObject GetUniqueWeaponObject(int index)
	{
		string path = InfoWeapon.allWeapons[index].path;
		Object res = Resources.Load<Object>(path);
		return Instantiate(res) as GameObject;
	}

	public void ChooseUniqueBullet(int bulletIndex)
	{
		currentBullet = GetUniqueBulletPrefab(bulletIndex);
		powerupBullet = true;
		this.powerupBulletTimer = 0f;
	}

	/// <summary>
	/// Returns the prefab without instantiating it, because the weapon instantiates its bullets on
	/// each shot.
	/// </summary>
	public Object GetUniqueBulletPrefab(int index)
	{
		string path = InfoBullet.allBullets[index].path;
		return Resources.Load<Object>(path);
	}
}
