/*
 * Fades a white overlay from opaque to transparent after Flash or forceFlash is triggered.
 */
using UnityEngine;

public class FlashWhite : MonoBehaviour {
	public UnityEngine.UI.Image flash;
	public bool forceFlash = false;
	bool flashed = false;
	public float decreaseAmount = 0.05f;
	// Use this for initialization
	void Start () {
		flash.color = new Color(1f,1f,1f,0f);
	}
	
	// Update is called once per frame
	void Update () {

		if (forceFlash == true) {
			forceFlash = false;
			flashed = true;
			flash.color = new Color(1f,1f,1f,1f);
		}
		if (flashed == true) {
			// Alpha drops by decreaseAmount on every Update, so 0.05 takes 20 Update calls to fade
			// out. It is clamped to exactly 0 when it ends.
			flash.color = new Color(1f,1f,1f,flash.color.a-decreaseAmount);
			if (flash.color.a <= 0) {
				flash.color = new Color(1f,1f,1f,0f);
				flashed = false;
			}
		}
	}
	
	public void Flash() {
		flashed = true;
		flash.color = new Color(1f,1f,1f,1f);
	}
}
