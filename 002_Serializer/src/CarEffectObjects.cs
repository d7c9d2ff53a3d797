/*
 * Holds inspector-assigned references to a car's headlight, star and super-star effect, trail and
 * tyre effect objects.
 */
using UnityEngine;

public class CarEffectObjects : MonoBehaviour {
	
	public GameObject HeadLights;
	public GameObject starEffect;
	public GameObject superStarEffect;
	public GameObject starTrail;
	public GameObject superStarTrail;
	public GameObject[] tyreEffects;
	
}
