/*
 * Relays water contact from this child collider to its parent: entering or leaving a trigger on
 * the Water layer sends BodyEnteredWater or BodyExitedWater to the parent object.
 */
using UnityEngine;

public class BodyBehaviour : MonoBehaviour
{
	private GameObject parentGameobject;
	private int waterLayerMask;

	private void Awake()
	{
		waterLayerMask = LayerMask.NameToLayer("Water");
		parentGameobject = transform.parent.gameObject;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer == waterLayerMask)
		{
			parentGameobject.SendMessage("BodyEnteredWater");
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.layer == waterLayerMask)
		{
			parentGameobject.SendMessage("BodyExitedWater");
		}
	}
}
