using UnityEngine;
using System.Collections;

/// <summary>
/// Impact smoke behaviour, used when armored car is impacted as a visual indicator of the hit sensor being smashed.
/// </summary>
public class ImpactSmokeBehaviour : MonoBehaviour 
{
	ParticleSystem _particleSystem;

	void Awake()
	{
		_particleSystem = GetComponent<ParticleSystem>();
	}

	public void PlayImpactSmokeAnimation()
	{
		StartCoroutine (ImpactSmokeRoutine());
	}

	IEnumerator ImpactSmokeRoutine()
	{
		_particleSystem.Play();

		// Waits until the system has finished, then hides the object; PlayImpactSmokeAnimation
		// must be called while the object is active, because coroutines cannot start on an
		// inactive object.
		while (_particleSystem.isPlaying) 
		{
			yield return new WaitForEndOfFrame();
		}

		gameObject.SetActive(false);
	}
}
