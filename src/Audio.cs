/*
 * Plays game sound effects through static calls that reach the scene object tagged "Audio" via the
 * cached self lookup. One-shot effects share one source, and some pick a random clip from an
 * array. The laser uses two dedicated sources: startLaser plays the opening shot, and Update
 * switches to the loop once that shot finishes.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

	private static Audio _self;

	public AudioSource source;

	public AudioClip[] hit;
	public AudioClip[] shot;
	public AudioClip[] enemyPop;
	public AudioClip wallHit;
	public AudioClip click;
	public AudioClip reload;
	public AudioClip playerHit;
	public AudioClip heal;
	public AudioClip explosion;

	public AudioSource laserShot;
	public AudioSource laserLoop;

	private bool isLaserOn;
	private bool isLaserLoopOn;

	private bool mute;
	
	/// <summary>
	/// The object is looked up on first use and then cached. It stays null while no object tagged
	/// "Audio" exists, so the static play calls need that object in the scene.
	/// </summary>
	public static Audio self {
		get {
			if( _self == null ) {
				GameObject go = GameObject.FindGameObjectWithTag("Audio");
				if( go == null ) {
					_self = null;
				} else {
					_self = go.GetComponent<Audio>();
				}
			}
			return _self;
		}
	}

	void Update () {
		// The loop flag stops Play from restarting the loop every frame once it is running.
		if (isLaserOn && !isLaserLoopOn && !laserShot.isPlaying) { laserLoop.Play(); isLaserLoopOn = true; }
	}

	public static void startLaser() {
		self.laserShot.Play();
		self.isLaserOn = true;
		self.isLaserLoopOn = false;
	}

	public static void stopLaser() {
		self.laserShot.Stop();
		self.laserLoop.Stop();
		self.isLaserOn = false;
	}

	public static void playHit() {
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
		self.source.PlayOneShot(self.hit[Random.Range(0,self.hit.Length)]);
	}

	public static void playEnemyPop() {
		self.source.PlayOneShot(self.enemyPop[Random.Range(0,self.enemyPop.Length)]); 
	}

	public static void playShot() {
		self.source.PlayOneShot(self.shot[Random.Range(0,self.shot.Length)]);
	}

	public static void playHeal() {
		self.source.PlayOneShot(self.heal);
	}

	public static void playWallHit() {
		self.source.PlayOneShot(self.wallHit);
	}

	public static void playClick() {
		self.source.PlayOneShot(self.click);
	}

	public static void playReload() {
		self.source.PlayOneShot(self.reload);
	}

	public static void playPlayerHit() {
		self.source.PlayOneShot(self.playerHit);
	}

	public static void playExplosion() {
		self.source.PlayOneShot(self.explosion); 
	}
}
