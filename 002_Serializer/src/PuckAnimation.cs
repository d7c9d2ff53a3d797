using UnityEngine;

public class PuckAnimation : MonoBehaviour {

	public SimpleFrameAnimation anim;
	public int pucksTouching;
	bool onGround;

	// Use this for initialization
	void Start () {
		anim.Pause();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Frames advance only while the puck's speed exceeds 350 units per second.
		if(transform.GetComponent<Rigidbody2D>().velocity.magnitude > 350){
			anim.UnPause();
		} else {
			anim.Pause();
		}
	}
}
