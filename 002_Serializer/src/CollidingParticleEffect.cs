/*
 * Plays the attached particle system while its 2D collider touches something.
 */
using UnityEngine;

/// <summary>
/// Particle effect that toggles on Colliding.
/// </summary>
public class CollidingParticleEffect : MonoBehaviour 
{
	ParticleSystem _particleSystem;
	Collider2D _collider;

	void Awake()
	{
		_particleSystem = GetComponent<ParticleSystem>();
		_collider = GetComponent<Collider2D>();
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		_particleSystem.Play();
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		// Another contact can still be active when one ends, so the effect stops only once no
		// layer is touched.
		if(!_collider.IsTouchingLayers())
		{
			_particleSystem.Stop();
		}
	}
}
