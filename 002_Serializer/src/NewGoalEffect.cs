/*
 * Shows the GoalExplosion child particle effect for three seconds per ShowFireworks call. The
 * child is found once and cached, and disableInvoked blocks restarts until the scheduled Disable
 * hides it.
 */
using UnityEngine;

public partial class NewGoalEffect : MonoBehaviour {
    private Vector3 origPos;

	private ParticleSystem goalEffect;
	private bool disableInvoked;
    int minX = -15;
    int maxX = 15;
    int minY = -20;
    int maxY = 20;

    public void ShowFireworks() {

		if (goalEffect == null) {
			goalEffect = transform.Find ("GoalExplosion").GetComponent<ParticleSystem> ();
            origPos = goalEffect.gameObject.transform.localPosition;
		}

		if (goalEffect != null && disableInvoked == false) {
			goalEffect.gameObject.SetActive (true);
			Invoke ("Disable", 3.0f);
			disableInvoked = true;
		}
	}

	private void Disable() {
		disableInvoked = false;
		goalEffect.gameObject.SetActive (false);
	}
}
