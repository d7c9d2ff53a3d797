/*
 * Hides the first child on enable when a roll from 0 to 100 exceeds percentage.
 */
using UnityEngine;

public class RandomPopup : MonoBehaviour {

	public bool disableDuringOnboarding = true;
	public float percentage = 25f;
	
	void OnEnable () {
		if(Random.Range(0,101) > percentage){
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
