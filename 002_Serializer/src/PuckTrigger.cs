/*
 * Switches a puck's animation frame while a ball or the ground touches this trigger, picking this
 * trigger's frame or the opposite one's by which trigger sits lower.
 */
using UnityEngine;

public class PuckTrigger : MonoBehaviour {

	public int frameToShow;
	public SimpleFrameAnimation anim;
	public GameObject otherSide;

	void OnTriggerStay2D(Collider2D coll) {
		if(coll.tag.Equals("Football")){
			if(transform.position.y < otherSide.transform.position.y) {
				anim.ChangeFrameTo(frameToShow);
				transform.parent.GetComponent<SpriteRenderer>().sortingOrder = coll.gameObject.GetComponent<SpriteRenderer>().sortingOrder + 1;
				
			} else {
				anim.ChangeFrameTo(otherSide.GetComponent<PuckTrigger>().frameToShow);
			}
			transform.parent.GetComponent<PuckAnimation>().pucksTouching += 1;
		} else if(coll.tag.Equals("Ground") && transform.parent.GetComponent<PuckAnimation>().pucksTouching == 0) {
			anim.ChangeFrameTo(frameToShow);
		}
	}

	void OnTriggerExit2D(Collider2D coll) {
		if(coll.tag.Equals("Football")){
			// Reset to 0 on exit, which lets Ground contact in the stay handler set the frame
			// again.
			transform.parent.GetComponent<PuckAnimation>().pucksTouching = 0;
		}
	}
}
