using UnityEngine;

public class EnemyBullet : PlayerBullet {

	public override void OnCollisionEnter2D (Collision2D collision)
	{

		//hit player
		if( collision.transform.tag == "Player" ) {

			//damage player
			PlayerScript player = collision.transform.GetComponent<PlayerScript>();
			if( player != null ) {
				player.DoDamage(damage);
			}

			//remove itself
			Remove ();

		//hit enemy friends
		} else if( collision.transform.tag == "Friend" ) {
			
			EnemyScript friend = collision.transform.GetComponent<EnemyScript>();
			if( friend != null ) {
				friend.DoDamage(damage);
			}
			
			//remove itself
			Remove ();

		} else if( collision.transform.tag != "Bullet" ) {
			//hit the walls
			Remove ();
		}

		//creates a wall hit effect
		GameObject wallHitEffect = Instantiate(wallHit) as GameObject;
		wallHitEffect.transform.position = collision.contacts[0].point;

	}
}
