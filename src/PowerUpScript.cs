/*
 * A pickup that grows in and holds a weapon or bullet index rolled from the current level's lists,
 * showing the matching shape and text. Each roll moves its label onto the main canvas. Hits on
 * Metaballs walls push it back and drain its health; at zero it shrinks away and Global creates a
 * replacement. Escape shrinks it away with no replacement. Once removal starts, isRemoved stops
 * wall hits, health respawns and the subclasses' re-roll loops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerUpScript : MonoBehaviour {

	[Header("外表 : ")][Space(10)]
	public Text text;
	public Transform weaponShape;
	public Transform bulletShape;
	
	private Rigidbody2D body;
	
	private bool scaled;
	private float scaleTimer;
	
	private Vector2 startingScale;
	private Vector2 finalScale;
	
	protected bool isRemoved;

	[HideInInspector]
	public bool isRandomWeapon;			//如果是武器道具是true  否则是false

	[Header("碰到墙的表现相关 : ")][Space(10)]
	public float wallDamage = 0.1f;
	public float wallPush = 50f;
	public float health = 15f;

	[Header("指引场景道具索引 : ")][Space(10)]
	public int guideWeaponIndex = 3;    		//指引场景中武器道具，随机的武器索引值
	public int guideBulletIndex = 3; 			//指引场景中子弹道具，随机的子弹索引值

	[Header("缩放相关 : ")][Space(10)]
	public float scaleTime = 0.5f;
	
	[HideInInspector]
	public int randomWeaponIndex = -1;         //武器索引值

	[HideInInspector]
	public int randomBulletIndex = -1; 	     //子弹索引值

	void Start(){

		body = this.GetComponent<Rigidbody2D>();
		// The prefab's scale is captured as the grow-in target before the object is hidden at zero
		// scale.
		finalScale = transform.localScale;
		startingScale = Vector2.zero;
		transform.localScale = Vector2.zero;
		OnStart();
	}

	public virtual void OnStart(){
		GenerateRandomWithLevel();
	}

	private void GenerateRandomWithLevel()
	{
		// Integer Range excludes the upper bound, so this yields 0 or 1, an even pick between
		// weapon and bullet.
		int randomValue = Random.Range(0,2);
		if(randomValue == 1)
		{
			GenerateRandomWeaponIndexWithLevel();
		}
		else
		{
			GenerateRandomBulletIndexWithLevel();
		}
	}

	public void GenerateRandomWeaponIndexWithLevel(){

		int checkpoint = Global.self.curLevelCount;
		LevelData levelData = InfoLevel.allLevels[checkpoint];

		if (levelData == null) {
			Debug.LogError(string.Format("InfoLevel 缺少 {0}, 检查InfoLevel",checkpoint));
		}
		
		var weaponList = levelData.weaponList;
		int randomLen = Random.Range(0, weaponList.Count);
		// The list holds indices into InfoWeapon.allWeapons; Global.self.curLevelCount selects
		// which level's list is used.
		randomWeaponIndex = weaponList [randomLen];
		//如果是指引场景
		if (Global.self.IsInGuiding ()) {
			randomWeaponIndex = this.guideWeaponIndex;       //指引场景中的武器索引号
		}
		
		weaponShape.gameObject.SetActive(true);
		bulletShape.gameObject.SetActive(false);
		
		if (text != null) {
			string context = InfoWeapon.allWeapons[randomWeaponIndex].context;
			text.text = context;
			
			Transform mainCanvasTransform = UIManager.self.GetMainCanvasObj().transform;
			// Reparenting keeps the label in canvas space. Because it is no longer a child of the
			// pickup, RemovingCoroutine destroys it explicitly.
			if (text.transform.parent != mainCanvasTransform) {
				text.transform.SetParent(UIManager.self.GetMainCanvasObj().transform);			
				text.transform.localPosition = Vector3.zero;
				text.transform.localScale = Vector3.one;				
			}
		}
		
		isRandomWeapon = true;		//随机为武器道具
	}

	/// <summary>
	/// Debug模式下产生数据
	/// </summary>
	public void GenerateRandomAllWeapon()
	{		
		// Yields values from 1 through allWeapons.Count, not from 0.
		randomWeaponIndex = Random.Range(0, InfoWeapon.allWeapons.Count) + 1;
		weaponShape.gameObject.SetActive(true);
		bulletShape.gameObject.SetActive(false);

		if (text != null) {
			string context = InfoWeapon.allWeapons[randomWeaponIndex].context;
			text.text = context;
		
			Transform mainCanvasTransform = UIManager.self.GetMainCanvasObj().transform;
			if (text.transform.parent != mainCanvasTransform) {
				text.transform.SetParent(UIManager.self.GetMainCanvasObj().transform);			
				text.transform.localPosition = Vector3.zero;
				text.transform.localScale = Vector3.one;				
			}
		}
		
		isRandomWeapon = true;
	}

	public void GenerateRandomBulletIndexWithLevel(){

		int checkpoint = Global.self.curLevelCount;		
		LevelData levelData = InfoLevel.allLevels[checkpoint];	
			
		if (levelData == null) {
			Debug.LogError(string.Format("InfoLevel 缺少 {0}, 检查InfoLevel",checkpoint));
		}

		var bulletList = levelData.bulletList;
		int randomLen = Random.Range(0, bulletList.Count);
		randomBulletIndex = bulletList [randomLen];
		
		if (Global.self.IsInGuiding ()) {
			randomBulletIndex = this.guideBulletIndex;       //指引场景中的子弹索引号
		}
		
		weaponShape.gameObject.SetActive(false);
		bulletShape.gameObject.SetActive(true);
		
		if (text != null) {
			string context = InfoBullet.allBullets[randomBulletIndex].context;
			text.text = context;	
			
			Transform mainCanvasTransform = UIManager.self.GetMainCanvasObj().transform;
			if (text.transform.parent != mainCanvasTransform) {
				text.transform.SetParent(UIManager.self.GetMainCanvasObj().transform);			
				text.transform.localPosition = Vector3.zero;
				text.transform.localScale = Vector3.one;				
			}
		}		
		isRandomWeapon = false;
		
	}

	/// <summary>
	/// Debug模式下产生数据
	/// </summary>
	public void GenerateRandomAllBullet()
	{		
		// Yields values from 1 through allBullets.Count, not from 0.
		randomBulletIndex = Random.Range(0, InfoBullet.allBullets.Count) + 1;
		weaponShape.gameObject.SetActive(false);
		bulletShape.gameObject.SetActive(true);

		if (text != null) {
			string context = InfoBullet.allBullets[randomBulletIndex].context;
			text.text = context;
			
			Transform mainCanvasTransform = UIManager.self.GetMainCanvasObj().transform;
			if (text.transform.parent != mainCanvasTransform) {
				text.transform.SetParent(UIManager.self.GetMainCanvasObj().transform);			
				text.transform.localPosition = Vector3.zero;
				text.transform.localScale = Vector3.one;				
			}
		}
		
		isRandomWeapon = false;
	}

	
	protected virtual void Update ()
	{
		// Every pickup whose Update sees the key in that frame starts removing itself.
		if(Input.GetKeyDown(KeyCode.Escape))
			Remove();
		CheckScale();
		CheckHealth();
	}
	
	void CheckScale()
	{
		if(scaled)
			return;
		
		// Sine ease-out: with a scaleTime of 0.5, at 0.25 s the factor is sin(pi/4), about 0.71.
		float sint = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);
		transform.localScale = Vector2.Lerp(startingScale, finalScale, sint);
		
		// MoveTowards stops exactly at scaleTime, so the equality check is reached.
		scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);
		if(scaleTimer == scaleTime)
			scaled = true;
	}
	
	public void Remove()
	{
		StartCoroutine(RemovingCoroutine());
		isRemoved = true;
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		// Only Metaballs walls count. With the defaults of 15 health and 0.1 damage, a respawn
		// starts after about 150 hits.
		if(other.gameObject.layer == LayerMask.NameToLayer("Metaballs") && !isRemoved)
		{
			body.AddForce(other.contacts[0].normal * wallPush);
			health -= wallDamage;
		}
	}
	
	void CheckHealth()
	{
		if(health <= 0 && !isRemoved)
		{
			StartCoroutine(Respawn());
			isRemoved = true;
		}
	}
	
	IEnumerator Respawn()
	{
		// Waits for the shrink to finish before Global spawns the replacement.
		yield return StartCoroutine(RemovingCoroutine());
		Global.self.CreatePowerup();
	}
	
	IEnumerator RemovingCoroutine()
	{
		if (text != null) {
			Destroy (text.gameObject);
		}
		
		scaleTimer = 0;
		Vector3 initialScale = this.transform.localScale;
		// Disabling the collider stops further wall hits during the shrink.
		this.GetComponent<Collider2D>().enabled = false;
		
		while(scaleTimer < scaleTime)
		{
			scaleTimer += Time.deltaTime;
			float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);
			
			// Shrinks from the current scale, so a pickup removed mid-grow starts from its partial
			// size.
			this.transform.localScale = Vector2.Lerp(initialScale, Vector2.zero, t);
			yield return null;
		}
		
		// Drops the entry from Global's list before the object is destroyed.
		Global.self.powerups.Remove(this.transform);
		Destroy(this.gameObject);
		yield break;
	}
}
