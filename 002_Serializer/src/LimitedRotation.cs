/*
 * Swings the z rotation back and forth within limit degrees either side of the start angle, with
 * the motion shaped by a curve.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LimitedRotation : MonoBehaviour {

	public float limit = 20f;
	public float speed = 25f;

	public AnimationCurve curve;

	private float currentRot;

	private float startRot;
	private Transform _t;
	
	private float dir = 1f;

	[SerializeField]
	private bool randomDirection = false;
	
	void Start () 
	{
		_t = transform;
		startRot = _t.rotation.eulerAngles.z;

		if(randomDirection && UnityEngine.Random.Range(0,100) < 50) 
		{
			dir = -1f;
		}
	}

	void Update(){

		currentRot += Time.deltaTime * speed;

		var euler = _t.rotation.eulerAngles;
		// PingPong over 2*limit is normalized to 0..1 for the curve; with limit 20, a curve value
		// of 0.5 gives a 0 degree offset.
		euler.z = dir * ((curve.Evaluate(Mathf.PingPong(currentRot, limit * 2)/(limit*2)) * (limit*2) - limit)); 
		euler.z += startRot;
		_t.rotation = Quaternion.Euler(euler);
	}
}
