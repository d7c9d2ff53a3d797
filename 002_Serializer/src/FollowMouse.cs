/*
 * Cancels gravity on the body each physics step and moves it toward the last mouse position, read
 * in screen pixels, at 200 units per second.
 */
using UnityEngine;

public partial class FollowMouse : MonoBehaviour
{
	private Vector3 target;
	public Rigidbody2D body;

	void Update()
	{
		target = Input.mousePosition;
	}

	void FixedUpdate()
	{
		body.AddForce( Vector2.up * body.mass * Mathf.Abs( Physics2D.gravity.y ) );
		body.MovePosition( transform.position + ( target - transform.position ).normalized * 200f * Time.deltaTime );
	}
}
