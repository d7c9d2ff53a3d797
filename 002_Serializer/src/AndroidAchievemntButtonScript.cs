/*
 * Shows a loading, signed-in or signed-out sprite for the social button, based on GameManager and
 * the local social user.
 */
using UnityEngine;

public class AndroidAchievemntButtonScript : MonoBehaviour {
	public Sprite offline;
	public Sprite online;
	public Sprite loading;
	public GameObject loadingAnimationObject;
	public Sprite iOSImage;
	public UnityEngine.UI.Image target;

	// Update is called once per frame
	void Update () {
		// The loading flag takes precedence; only once it clears is authentication checked.
		if (GameManager.Instance.loadingSocial == true) {
			loadingAnimationObject.SetActive(true);
			target.sprite = loading;
		} else {
			loadingAnimationObject.SetActive(false);
			if (UnityEngine.Social.localUser.authenticated == true) {
				target.sprite = online;
			} else {
				target.sprite = offline;
			}
		}
	}
}
