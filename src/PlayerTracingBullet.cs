/*
 * Brakes the bullet over slowDownTimeMax seconds, then gives it one push toward the nearest enemy,
 * if there is one.
 */
using UnityEngine;
using System.Collections;

public class PlayerTracingBullet : PlayerSmartBullet {

	public override IEnumerator CoreLogic ()
	{
		curSlowDownTime = 0;
		while(curSlowDownTime < slowDownTimeMax){
			curSlowDownTime += Time.deltaTime;
			float percent = curSlowDownTime/slowDownTimeMax;
			percent = Mathf.Clamp01(percent);

			// Subtracting velocity * percent scales speed by (1 - percent), so a percent of 0.5
			// halves it that frame and a percent of 1 stops it.
			body.velocity -= body.velocity * percent;
			
			yield return null;
		}
		
		GameObject target = Global.self.GetNearestEnemy();
		
		if (target != null) {
			Vector3 targetPos = target.transform.position;
			Vector3 bulletPos = transform.position;
			
			Vector3 force = targetPos - bulletPos;
			force.Normalize();
			
			body.AddForce(force * push);
		}

	}
}
