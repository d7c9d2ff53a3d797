/*
 * Recolours a street ball by the team of the last player to touch it. The ball starts tagged
 * UntaggedBall with its trail hidden. A hit from a car part or a bullet retags it Football on
 * layer 20. When the hit traces to a player, it also shows the trail, records player 1 or 2, may
 * raise OnBallTouch, and sets the trail, background and glow colours.
 */
using UnityEngine;

public class StreetBasketballBehaviour : MonoBehaviour {

	public delegate void DoOnTouchBall();
	public event DoOnTouchBall OnBallTouch = delegate {};
	[HideInInspector]
	public int lastTouchedPlayer = 0;
	public SpriteRenderer ballBg;
	public SpriteRenderer glow;

	[HideInInspector]
	public Color color = Color.white;

	//Colors
	private TrailRenderer trail;
	private Color blueColor;
	private Color redColor;
	private Color blueColorGlow;
	private Color redColorGlow;

	void Start(){
		color = Color.white;

		//So the ball ocnly touches the bounceMesh
		this.gameObject.tag = "UntaggedBall";

		trail = GetComponentInChildren<TrailRenderer>();
		this.trail.gameObject.SetActive(false);
	

		// Channels given on a 0 to 255 scale are divided by 255 into Unity's 0 to 1 range.
		blueColor = new Color( 15f/255f , 156f/255f , 255f/255f );
		redColor = new Color( 255f/255f , 15f/255f , 119f/255f );

		blueColorGlow = new Color( 167f/255 , 229f/255 , 255f/255f );
		redColorGlow = new Color( 255f/255f , 167f/255 , 212f/255f );
	}

	public void SetTrailColor( Color c1 , Color c2 ){
		// Two end keys give a linear blend from c1 to c2 along the trail, fully opaque throughout.
		Gradient gradient = new Gradient();

		GradientColorKey[] colorKeys = new GradientColorKey[2];
		colorKeys [0].color = c1;
		colorKeys [0].time = 0f;

		colorKeys [1].color = c2;
		colorKeys [1].time = 1f;
		

		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[2];
		alphaKeys [0].alpha = 1f;
		alphaKeys [0].time = 0f;

		alphaKeys [1].alpha = 1f;
		alphaKeys [1].time = 1f;

		gradient.SetKeys(colorKeys , alphaKeys);
		this.trail.colorGradient = gradient;
	}
	
	void OnCollisionEnter2D( Collision2D coll ){
		// Retagging and the layer change happen for any of these tags, even without a CarBehavior
		// parent; only the trail and team colouring need that parent.
		if (coll.gameObject.tag == "Helmet" || coll.gameObject.tag == "Body" || coll.gameObject.tag == "Tyre" || coll.gameObject.tag == "Part") {
			this.gameObject.tag = "Football";	
			this.gameObject.layer = 20;
			if(coll.gameObject.GetComponentInParent<CarBehavior>() != null){
				this.trail.gameObject.SetActive(true);
				if(coll.gameObject.GetComponentInParent<CarBehavior>().GetPlayer() == 1){
					BluePlayerTouchedBall();
				}
				else if(coll.gameObject.GetComponentInParent<CarBehavior>().GetPlayer() == 2){
					RedPlayerTouchedBall();
				}
			}
		}
		if (coll.gameObject.tag == "Bullet") {
			this.gameObject.tag = "Football";
			this.gameObject.layer = 20;
			// A bullet without an owner still turns the ball into a Football but leaves its trail
			// and colours unchanged. Anything tagged Bullet must carry a BulletBehaviour.
			if(coll.gameObject.GetComponent<BulletBehaviour>().owner != null){
				this.trail.gameObject.SetActive(true);
				if(coll.gameObject.GetComponent<BulletBehaviour>().owner.GetPlayer() == 1){
					BluePlayerTouchedBall();
				}
				else if(coll.gameObject.GetComponent<BulletBehaviour>().owner.GetPlayer() == 2){
					RedPlayerTouchedBall();
				}
			}


		}
			
	}


	void BluePlayerTouchedBall(){
		this.lastTouchedPlayer = 1;
		if( OnBallTouch != null){
			// The event fires only when the color field is white or equals redColor exactly under
			// Unity's Color equality.
			if(this.color == this.redColor || this.color == Color.white) OnBallTouch();
		}
		SetTrailColor(Color.cyan, Color.blue);
		this.ballBg.color = blueColor;
		this.glow.color = blueColorGlow;

	}

	void RedPlayerTouchedBall(){
		this.lastTouchedPlayer = 2;
		if( OnBallTouch != null){
			// Mirrors the blue case: the event fires only when color is white or equals blueColor.
			if(this.color == this.blueColor || this.color == Color.white) OnBallTouch();
		}
		SetTrailColor(Color.magenta, Color.red);
		this.ballBg.color = redColor;
		this.glow.color = redColorGlow;

	}


}
