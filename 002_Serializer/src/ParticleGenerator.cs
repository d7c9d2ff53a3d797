using System;
using UnityEngine;

/// <summary>
/// Makes the flying items of the resource counters: a particle effect that draws its particles to
/// a target and removes itself when all have landed.
/// </summary>
public static class ParticleGenerator
{
	public static ParticleAttraction CreateParticleAttraction(Transform target, Vector3 from, int count, Action onParticleLanded)
	{
		GameObject effect = new GameObject("ParticleAttraction", typeof(ParticleSystem));
		effect.transform.SetParent(target.parent, true);
		ParticleAttraction attraction = effect.AddComponent<ParticleAttraction>();
		attraction.target = target;
		attraction.destroyWhenDone = true;
		attraction.Attract(from, count, onParticleLanded);
		return attraction;
	}
}
