/*
 * Drives two goal resizers: at start both begin stepping toward size 20 by 1, then every frame U
 * and D shift a shared size by 5 and write it to both goals with continuous resizing on. Since
 * size starts at 0 and is written every frame, the first Update replaces the target of 20 with 0
 * unless a key is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlightTestScript : MonoBehaviour
{
	public GameObject goal1;
	public GameObject goal2;

	private int size;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine( DelayedAction() );
	}

	void Update()
	{
		if( Input.GetKey( KeyCode.U ) )
		{
			size += 5;
		}

		if( Input.GetKey( KeyCode.D ) )
		{
			size -= 5;
		}

		goal1.GetComponent<GoalResizer> ().ContinuousResize = true;
		goal2.GetComponent<GoalResizer> ().ContinuousResize = true;

		goal1.GetComponent<GoalResizer> ().NewSize = size;
		goal2.GetComponent<GoalResizer> ().NewSize = size;
	}
	
	IEnumerator DelayedAction()
	{
		goal1.GetComponent<GoalResizer> ().StartResizer ( 20f, 1f );
		goal2.GetComponent<GoalResizer> ().StartResizer ( 20f, 1f );
		yield return null;
	}
}
