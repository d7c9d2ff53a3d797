/*
 * Keeps a 2D rigidbody spinning at a fixed angular velocity by rewriting it every physics step. It
 * can randomly flip the sign in Awake.
 */
using UnityEngine;


public class Torquetor : MonoBehaviour {
	Rigidbody2D _rigidbody2D;

	public float angularVelocity = 100f;
	public bool randomDirection = true;
	
	void Awake () {
		_rigidbody2D = GetComponent<Rigidbody2D>();

		// Roughly half of the instances spin the other way.
		if(randomDirection && Random.Range(0f, 1f) > 0.5f)
			angularVelocity *= -1f;
	}

	void Start(){
		_rigidbody2D.angularVelocity = angularVelocity;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		_rigidbody2D.angularVelocity = angularVelocity;
	}
}
