/*
 * When the object is mirrored on x (negative scale), replaces its particle material with the Red
 * counterpart loaded from Resources, deriving the name from the current Blue material.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeParticleEffect : MonoBehaviour {


	// Use this for initialization
	void Start ()
	{
		if (transform.localScale.x < 0.0f)
		{
			ParticleSystemRenderer rend= GetComponent<ParticleSystemRenderer>();
			string nameOfMaterial= rend.material.name;
			
			nameOfMaterial= nameOfMaterial.Replace("Blue","Red");
			// The per-renderer material copy carries an " (Instance)" suffix, which must be
			// removed to match the asset name.
			nameOfMaterial= nameOfMaterial.Replace(" (Instance)",string.Empty);
			
			Material materialChange= 
				Resources.Load<Material>("Materials/"+nameOfMaterial);

			rend.material= materialChange;
		}
	}
}
