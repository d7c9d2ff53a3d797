using UnityEngine;

public class OKButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a PulseButton on the same object; it pulses once when the scene starts.
		GetComponent<PulseButton>().Pulse();
	}
}
