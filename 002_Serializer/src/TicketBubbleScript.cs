/*
 * Launches a bubble on first enable with a random upward impulse, scaling it along ScaleEasing for
 * one second before a smaller opposite push. Update saves velocity and local position every frame.
 * On a later enable, those values are restored at the end of the frame, or the object is destroyed
 * if Pop ran in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 	Class for ticket bubble object.
 * 
 */
public class TicketBubbleScript : MonoBehaviour
{
	#region Variables::SerializedFields

	[SerializeField]
	private AnimationCurve ScaleEasing;

	#endregion // Variables::SerializedFields
	#region Variables::Private

	private int id;
	[NonSerialized]
	private Vector2 oldVelocity = Vector2.zero;
	[NonSerialized]
	private Vector3 oldPosition = Vector3.zero;
	[NonSerialized]
	private bool emerged = false;
	[NonSerialized]
	private bool popped = false;

	#endregion // Variables::Private

	private void OnEnable()
	{
		if (emerged)
		{
			if (!popped)
			{
				StartCoroutine(SetData());
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else
		{
			// id goes from 0 to 1 here; Emerge keeps its copy and stops scaling or pushing once id
			// differs.
			id++;
			StartCoroutine(Emerge(id));
		}
	}

	private IEnumerator Emerge(int emergeId)
	{
		// x is random in [-0.5, 0.5] and y is 1, e.g. (0.2, 1) with a magnitude of 120 gives (24,
		// 120) times mass, and the closing push is then (-5, -25) times mass.
		Vector2 randomVelocity = new Vector2(UnityEngine.Random.Range(-.5f, .5f), 1f);
		GetComponent<Rigidbody2D>().AddForce(randomVelocity * UnityEngine.Random.Range(100f, 150f) * GetComponent<Rigidbody2D>().mass, ForceMode2D.Impulse);

		float duration = 1f;
		float counter = 0f;
		float scale = 0f;
		// Set before the loop, so an enable during emergence takes the restore path in OnEnable.
		emerged = true;
		while (counter < duration && emergeId == id)
		{
			counter += Time.deltaTime;
			scale = ScaleEasing.Evaluate(counter / duration);
			transform.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}
		if (emergeId == id)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
            GetComponent<Rigidbody2D>().AddForce((-randomVelocity) * 25f  * GetComponent<Rigidbody2D>().mass, ForceMode2D.Impulse);
		}
	}

	private void Update()
	{
		oldVelocity = GetComponent<Rigidbody2D>().velocity;
		oldPosition = transform.localPosition;
	}

	private IEnumerator SetData()
	{
		yield return new WaitForEndOfFrame();
		GetComponent<Rigidbody2D>().velocity = oldVelocity;
		transform.localPosition = oldPosition;
	}

	public void Pop()
	{
		// Needs at least three children: the first two are hidden and the third is shown.
		transform.GetChild(0).gameObject.SetActive(false);
		transform.GetChild(1).gameObject.SetActive(false);
		transform.GetChild(2).gameObject.SetActive(true);
		popped = true;
		GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
	}
}
