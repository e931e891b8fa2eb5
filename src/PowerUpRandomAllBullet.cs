/*
 * Re-rolls the bullet from the current level's list every second until the powerup is removed.
 */
using UnityEngine;
using System.Collections;

public class PowerUpRandomAllBullet : PowerUpScript {
		
	public override void OnStart ()
	{
		StartCoroutine(UpdateRandomAllBullet(1));
	}

	IEnumerator UpdateRandomAllBullet(float maxTime)
	{
		// Starting at float.MaxValue forces a roll on the first frame.
		float curTime = float.MaxValue;
		while(!isRemoved)
		{
			curTime += Time.deltaTime;
			if (curTime >= maxTime)
			{
				curTime = 0;
				GenerateRandomBulletIndexWithLevel();
			}
			yield return null;
		}
		yield break;
	}
}
