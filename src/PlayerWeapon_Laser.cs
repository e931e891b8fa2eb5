/*
 * Turns Fire1 into a charged, continuous beam. Shoot first charges for chargeMax seconds, playing
 * the start sound on the first call and returning 0. After that it keeps one beam object stretched
 * from the player to the first Metaballs hit. Releasing Fire1 resets the charge and turns the
 * laser off.
 */
using UnityEngine;

public class PlayerWeapon_Laser : PlayerWeapon {

	private Transform ray;
	private PlayerBullet_Laser script;
	private float charge;
	
	private float chargeMax = 0.1f;
	
	private PlayerScript _player;

	public override void Update ()
	{
		base.Update ();
		
		// The charge != 0 test makes the reset and turnOffLaser run only once per release.
		if(!Input.GetButton("Fire1") && charge != 0)
		{
			charge = 0;
			player.turnOffLaser();
		}

	}
	
	public override float Shoot (Vector3 mousePosition)
	{
		if(charge < chargeMax)
		{
			if(charge == 0){
				Audio.startLaser();
			}
			charge += Time.deltaTime;
			player.chargeLaserParticles(charge / chargeMax);
			
			return 0f;
		}
			
		// A new beam is made on the first fire, or after its script reports that it is no longer
		// live.
		if(ray == null || !script.live)
		{
			CreateRay();
		}
		
		int layerMask = 0;
		// The mask holds only the Metaballs bit, so the ray ignores every other layer.
		layerMask |= 1 << LayerMask.NameToLayer("Metaballs");
		
		Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
		
		Vector3 direction = mouseWorldPosition - this.transform.position;
		
		Vector2 directionVector2 = new Vector2(-direction.y,direction.x);
		
		Vector3 directionV3 = directionVector2.normalized;
		
		RaycastHit2D hit = Physics2D.Raycast(this.transform.position,direction,1000f,layerMask);
		
		float distance = Vector2.Distance(this.transform.position,hit.point);
		
		Vector3 hitPointV3 = new Vector3(hit.point.x,hit.point.y,0);
		Vector2 offsetNormal = hitPointV3 - this.transform.position;
		
		// The beam sits halfway between the player and the hit point, so a sprite stretched about
		// its centre spans both.
		Vector2 centerPoint = offsetNormal/2f + new Vector2(this.transform.position.x,this.transform.position.y);
		
		float projAngle = Mathf.Atan2(offsetNormal.y, offsetNormal.x) * Mathf.Rad2Deg;
		ray.rotation = Quaternion.AngleAxis(projAngle, Vector3.forward);
		ray.position = centerPoint;
		
		// Length grows with the hit distance: 4 units gives an x scale of 6.5.
		ray.localScale = new Vector3(1.5f * Vector2.Distance(hit.point,this.transform.position) + 0.5f,ray.localScale.y); 
		
		script.originPoint = new Vector2(this.transform.position.x,this.transform.position.y);
		script.rayDirection = offsetNormal;
		
		script.positionParticles(new Vector2(hitPointV3.x,hitPointV3.y));
		
		return 0f;
		
	}
	
	private void CreateRay()
	{
		GameObject bulletInstance = Instantiate(bulletObject) as GameObject;
		ray = bulletInstance.transform;
		script = ray.GetComponent<PlayerBullet_Laser>();
		script.damage = damage;
		
		player.applySlowToPlayer(true, knockback);
		player.chargeLaserParticles(0f);
	}
	
	private PlayerScript player{
		get{
			if(_player == null)
			{
				_player = GetComponent<PlayerScript>();
			}
			
			return _player;
		}
	
	}
}
