/*
 * Component with empty Start and Update; it holds no state and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardLabel : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}
}
