/*
 * Tracks which player last hit the ball and colors it for that team. A collision with a car's
 * Helmet, Body, Tyre or Part, or with a Bullet, retags the ball "Football" and moves it to layer
 * 20. If that collision traces back to a car, it also shows the trail and records player 1 or 2.
 * OnBallTouch fires only on the first touch or when the touch passes to the other team.
 */
using UnityEngine;

public class GolfBall : MonoBehaviour {

	public event DoOnTouchBall OnBallTouch = delegate{};
	TrailRenderer trail;
	
	[HideInInspector]
	public Color color = Color.white;
	Color blueColor;
	Color redColor;
	
	[HideInInspector]
	public int lastTouchedPlayer = 0;
	
	public delegate void DoOnTouchBall();

	// Use this for initialization
	void Start () {
		color = Color.white;
		gameObject.tag = "UntaggedBall";
		trail = GetComponentInChildren<TrailRenderer>();
		trail.gameObject.SetActive(false);
		blueColor = new Color(0f,1.8345324f,1f);
		redColor = new Color(1f,0f,0.4745098f);
	}

	/// <summary>
	/// Builds a fully opaque two-key gradient from c1 at the head to c2 at the tail.
	/// </summary>
	public void SetTrailColor(Color c1, Color c2) {
		Gradient g = new Gradient();
		GradientColorKey[] gck = new GradientColorKey[2];
		gck[0].color = c1;
		gck[0].time = 0f;
		gck[1].color = c2;
		gck[1].time = 1f;
		GradientAlphaKey[] gak = new GradientAlphaKey[2];
		gak[0].alpha = 1.0f;
		gak[0].time = 0f;
		gak[1].alpha = 1.0f;
		gak[1].time = 1.0f;
		g.SetKeys(gck, gak);
		trail.colorGradient = g;
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Helmet" || coll.gameObject.tag == "Body" ||
		    coll.gameObject.tag == "Tyre" || coll.gameObject.tag == "Part") {
			gameObject.tag = "Football";			
			gameObject.layer = 20;
			
			// A tagged part with no CarBehavior above it still retags the ball but records no
			// touch; only players 1 and 2 are counted.
			if (coll.gameObject.GetComponentInParent<CarBehavior>() != null) {
				trail.gameObject.SetActive(true);
				if (coll.gameObject.GetComponentInParent<CarBehavior>().GetPlayer() == 1) {
				    BluePlayerTouchedBall();
				}
				if (coll.gameObject.GetComponentInParent<CarBehavior>().GetPlayer() == 2) {
				    RedPlayerTouchedBall();
				}
			}
		}
		
		if (coll.gameObject.tag == "Bullet") {
			gameObject.tag = "Football";			
			gameObject.layer = 20;
			
			// A bullet credits its owner's player number.
			if (coll.gameObject.GetComponent<BulletBehaviour>().owner != null) {
				trail.gameObject.SetActive(true);
				if (coll.gameObject.GetComponent<BulletBehaviour>().owner.GetPlayer() == 1) {
				    BluePlayerTouchedBall();
				}
				if (coll.gameObject.GetComponent<BulletBehaviour>().owner.GetPlayer() == 2) {
				    RedPlayerTouchedBall();
				}
			}
		}
	}
	
	void BluePlayerTouchedBall() {
		lastTouchedPlayer = 1;
		if (OnBallTouch != null) {
			// color only ever holds white, blueColor or redColor, so the exact comparison detects
			// a change of team; repeated touches by the same team fire no event.
			if (color == redColor || color == Color.white) {
				OnBallTouch();
			}
		}
		SetTrailColor(Color.cyan,Color.blue);
		color = blueColor;
		GetComponent<SpriteRenderer>().color = color;
	}
	
	void RedPlayerTouchedBall() {
		lastTouchedPlayer = 2;
		if (OnBallTouch != null) {
			if (color == blueColor || color == Color.white) {
				OnBallTouch();
			}
		}
		SetTrailColor(Color.magenta,Color.red);
		color = redColor;
		GetComponent<SpriteRenderer>().color = color;
	}
}
