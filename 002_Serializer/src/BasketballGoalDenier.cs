/*
 * Caches the parent object's 3D Collider into goal at start, unless goal is already set.
 */
using UnityEngine;

public class BasketballGoalDenier : MonoBehaviour
{
	Collider goal;

	// Use this for initialization
	void Start ()
	{
		if(goal == null)
		{
			goal = transform.parent.GetComponent<Collider>();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		
	}
}
