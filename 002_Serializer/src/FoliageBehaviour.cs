/*
 * When a body with a Rigidbody2D leaves the trigger, this object's rigidbody is pushed along that
 * body's velocity times additionalForce.
 */
using UnityEngine;

/// <summary>
/// Foliage behaviour.
/// </summary>
public class FoliageBehaviour : MonoBehaviour 
{
	Rigidbody2D _rigidbody;
	public float additionalForce = 10000;

	void Awake () 
	{
		_rigidbody =  GetComponent<Rigidbody2D>();
	}

	void OnTriggerExit2D(Collider2D other)
    {
		Rigidbody2D otherRigidBody2D = other.gameObject.GetComponent<Rigidbody2D>();

		if(otherRigidBody2D != null)
		{
			Vector2 direction = otherRigidBody2D.velocity;

			if(_rigidbody!=null)
			{
				// Faster bodies push harder: a velocity of (2,0) gives a force of 20000 with the
				// default.
				_rigidbody.AddForce(direction * additionalForce);
			}
		}
    }
}
