/*
 * Emits one particle from a child system when a collision involves an object carrying one of the
 * listed tags.
 */
using UnityEngine;

/// <summary>
/// Play particle effect on collision.
/// </summary>
public class PlayParticleEffectOnCollision : MonoBehaviour 
{
	public string[] collidingTags;
	ParticleSystem _particleSystem;

	void Awake () 
	{
		_particleSystem = GetComponentInChildren<ParticleSystem>();
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		for (int i = 0; i < collidingTags.Length; i++)
		{
			// A tag listed twice emits twice.
			if(col.gameObject.CompareTag(collidingTags[i]))
			{
				_particleSystem.Emit(1); // Emit 1 particle
			}
		}
	}
}
