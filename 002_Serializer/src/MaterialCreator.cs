/*
 * Gives the listed particle systems fresh copies of materials loaded by name from
 * Resources/Materials, for the particle renderer and optionally for its trail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Serializable entry linking a particle system to material names; an empty name leaves that
/// material unchanged.
/// </summary>
[System.Serializable]
public class ParticleEffectMaterialPair
{
	[SerializeField]
	public ParticleSystem _system;

	[SerializeField]
	public string particleMaterialName = string.Empty;

	[SerializeField]
	public string trailMaterialName = string.Empty;

	public ParticleEffectMaterialPair(ParticleSystem s, string materialName, string trailName = "")
	{
		_system = s;
		particleMaterialName = materialName;
		trailMaterialName = trailName;
	}
}

public class MaterialCreator : MonoBehaviour {

	[SerializeField]
	private List<ParticleEffectMaterialPair> _particleEffectMaterialPairs;

	void Start()
	{
		foreach(ParticleEffectMaterialPair pair in _particleEffectMaterialPairs)
		{
			if(pair._system != null)
			{
				ParticleSystemRenderer renderer = pair._system.GetComponent<ParticleSystemRenderer>();
				
				if(pair.particleMaterialName != string.Empty)
				{
					// Instantiating the loaded asset keeps changes on this renderer from reaching
					// the shared material.
					renderer.material = Instantiate(Resources.Load<Material>("Materials/" + pair.particleMaterialName));
				}
				if(pair.trailMaterialName != string.Empty)
				{
					renderer.trailMaterial = Instantiate(Resources.Load<Material>("Materials/" + pair.trailMaterialName));
				}
			}
		}
	}
}
