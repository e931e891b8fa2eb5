/*
 * Destroys its game object once more than _destroyTime seconds have passed since Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	
	private float _startTime;
	public float _destroyTime = 1f;

	void Start () {
		_startTime = Time.time;
	}

	void Update () { 
        if (Time.time - _startTime > _destroyTime)
        {
            Destroy (gameObject);
        }
	}
}
