/*
 * Disables this object's HingeJoint2D when a car part hits hard. The squared relative speed times
 * the two bodies' summed mass must exceed breakingForce times the owning car's totalMass.
 */
using UnityEngine;

public class BreakableJoint : MonoBehaviour
{
	public float breakingForce = 25000;

	void OnCollisionEnter2D(Collision2D collision)
	{
		GameObject gO = collision.gameObject;
		if (gO.transform.parent != null && gO.transform.parent.tag.Equals("Car"))
		{
			Rigidbody2D controlledRigidbody = GetComponent<Rigidbody2D>();
			Rigidbody2D collidedRigidbody = gO.GetComponent<Rigidbody2D>();

			CarBehavior behavior = gameObject.GetComponentInParent<CarBehavior>();

			Vector2 dV = collidedRigidbody.velocity - controlledRigidbody.velocity;
			float r = (dV.magnitude);
			float m = (collidedRigidbody.mass + controlledRigidbody.mass);
			// Example: relative speed 10 and summed mass 50 give 5000.
			float f = (r * r) * m;
			if (f > breakingForce * behavior.totalMass)
			{
				HingeJoint2D joint = GetComponent<HingeJoint2D>();
				joint.enabled = false;
			}
		}
	}
}
