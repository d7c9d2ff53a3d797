/*
 * Holds a FlashWhite reference for this object's animation setup.
 */
using UnityEngine;

public class AnimationControlScript : MonoBehaviour {
	public FlashWhite WhiteFlashScript;
	public void FlashWhiteRedirect() {
	
	}
}
