/*
 * Places and scales this explosion, spawns the player or rocket prefab at the same spot, and
 * destroys itself in OnAnimationEnd.
 */
using UnityEngine;

public class Explosion : MonoBehaviour 
{	
	public Object player, rocket;

	public void playerExplosion(Vector2 pos, float scale)
	{
		// The scale is multiplied by four, so a scale of 0.5 gives a local scale of 2.
		transform.localScale = Vector3.one  * scale * 4;
		transform.position = pos;
		GameObject go = Instantiate(player) as GameObject;
		go.transform.position = transform.position;
	}
	
	public void rocketExplosion(Vector2 pos, float scale)
	{
		transform.localScale = Vector3.one  * scale * 4;
		transform.position = pos;
		GameObject go = Instantiate(rocket) as GameObject;
		go.transform.position = transform.position;
	}
	
	public void OnAnimationEnd()
	{ 
		Destroy(gameObject);
	}
	
}
