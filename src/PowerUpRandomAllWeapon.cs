/*
 * Re-rolls the weapon from the current level's list every second until the powerup is removed.
 */
using UnityEngine;
using System.Collections;

public class PowerUpRandomAllWeapon : PowerUpScript {

	public override void OnStart ()
	{
		StartCoroutine(UpdateRandomAllWeapon(1));
	}
	
	IEnumerator UpdateRandomAllWeapon(float maxTime)
	{
		// Starting at float.MaxValue forces a roll on the first frame.
		float curTime = float.MaxValue;
		while(!isRemoved)
		{
			curTime += Time.deltaTime;
			if (curTime >= maxTime)
			{
				curTime = 0;
				GenerateRandomWeaponIndexWithLevel();
			}
			yield return null;
		}
		yield break;
	}
}
