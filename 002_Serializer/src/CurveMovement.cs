/*
 * Moves the object around the position it had at Awake. Each frame it adds horizontal and vertical
 * offsets sampled from two animation curves, and it leaves z unchanged.
 */
using UnityEngine;

public partial class CurveMovement : MonoBehaviour 
{
	private Vector3 origPos;
	public bool useUnscaledTime;
	public float horizontalSpeed = 1.0f;
	public float verticalSpeed = 1.0f;
	public AnimationCurve horizontalMovement;
	public AnimationCurve verticalMovement;
	public float horizontalOffset;
	public float verticalOffset;

	float timePassed = 0.0f;
	Transform _transform;

	void Awake()
	{
		_transform = GetComponent<Transform>();
		origPos = _transform.position;
	}

	void Update () 
	{
		// Unscaled time keeps the motion running when Time.timeScale is zero, for example while
		// paused.
		if (useUnscaledTime) 
		{
			timePassed += Time.unscaledDeltaTime;
		} 
		else 
		{
			timePassed += Time.deltaTime;
		}

		// Curve output is multiplied by the offset, so a curve value of 0.5 with horizontalOffset
		// 2 shifts x by 1; the speed only stretches time along the curve.
		float horizontal = horizontalMovement.Evaluate (timePassed * horizontalSpeed) * horizontalOffset;
		float vertical = verticalMovement.Evaluate (timePassed * verticalSpeed) * verticalOffset;

		// The curve result is added to the saved origin every frame, so the
		// object moves around that origin.
		_transform.position = new Vector3(origPos.x + horizontal, origPos.y + vertical, _transform.position.z);
	}
}
