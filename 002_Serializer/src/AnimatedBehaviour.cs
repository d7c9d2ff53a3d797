using UnityEngine;

public class AnimatedBehaviour : MonoBehaviour
{
	public AnimatorOverrideController redController;
	// Start is called before the first frame update
	void Start()
	{
		// A negative x scale marks the mirrored red side, which gets the override controller.
		if (transform.localScale.x < 0) {
			GetComponent<Animator>().runtimeAnimatorController = redController;
		}
	}
}
