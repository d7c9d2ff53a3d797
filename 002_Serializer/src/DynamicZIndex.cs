/*
 * When a trigger with a higher sprite sorting order enters, every sprite under the parent car is
 * lifted by that order; ufobeam_front is ignored.
 */
using UnityEngine;

public class DynamicZIndex : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.gameObject.name.Equals("ufobeam_front")) return;

		var otherSprite = other.gameObject.GetComponent<SpriteRenderer>();
		if(otherSprite != null)
		{
			int otherSortingOrder = otherSprite.sortingOrder;
			int ourSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;

			if(otherSortingOrder > ourSortingOrder)
			{
				Transform car = (Transform) GetComponentInParent<CarBehavior>().transform;
				SpriteRenderer[] sprites = car.gameObject.GetComponentsInChildren<SpriteRenderer>();
				// Orders are added, not set: other 5 plus a child at 2 gives 7, so the children
				// keep their relative layering.
				for(int i = 0; i<sprites.Length; i++)
					sprites[i].sortingOrder = otherSortingOrder + sprites[i].sortingOrder;
			}
		}
	}
}
