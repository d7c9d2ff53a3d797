using UnityEngine;

/// <summary>
/// Puts this object's TrailRenderer in the ArenaObjects sorting layer, order 0.
/// </summary>
public class ParticleSetup : MonoBehaviour {


	// Use this for initialization
	void Start () {
		GetComponent<TrailRenderer>().sortingLayerName = "ArenaObjects";
		GetComponent<TrailRenderer>().sortingOrder = 0;
	}
	
}
