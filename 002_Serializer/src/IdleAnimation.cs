/*
 * Pulses the object's x and y scale from an animation curve each frame, leaving z at 1.
 */
using System.Collections;
using UnityEngine;

public class IdleAnimation : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve curve;

	void OnEnable()
    {
		StartCoroutine(Animate());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator Animate()
	{
		float timer = 0;
		Vector3 tempScale = Vector3.one;
		float tempScaleAmount = 0;

		while (true)
		{
			timer += Time.deltaTime;
			tempScaleAmount = curve.Evaluate(timer);
			tempScale.x = tempScaleAmount;
			tempScale.y = tempScaleAmount;
			gameObject.transform.localScale = tempScale;
			
			// Resets once the timer passes 1 second, so only the curve's first second repeats.
			if (timer > 1)
			{
				timer = 0;
			}
			yield return null;
		}
	}
}
