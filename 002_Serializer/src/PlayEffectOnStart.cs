/*
 * Plays the attached particle system at Start and, if set, destroys the object once no particles
 * remain alive.
 */
using UnityEngine;

public class PlayEffectOnStart : MonoBehaviour
{
	public bool destroyWhenFinished;

	ParticleSystem _effect;

	void Start()
	{
		_effect = GetComponent<ParticleSystem>();
		_effect.Play();
	}

	void Update()
	{
		if(destroyWhenFinished && !_effect.IsAlive())
			Destroy(gameObject);
	}
}
