/*
 * Destroys its GameObject once LifetimeAfterEnable seconds of frame time have passed after each
 * enable, counted down per frame.
 */
using System.Collections;
using UnityEngine;

public class Lifetime : MonoBehaviour
{
	public float LifetimeAfterEnable = 1f;
	private float time;

	private void OnEnable () {
		StartCoroutine(DieAfterTime(LifetimeAfterEnable));
	}

	private IEnumerator DieAfterTime (float givenTime) {
		time = givenTime;
		while (time > 0){
			time -= Time.deltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
}
