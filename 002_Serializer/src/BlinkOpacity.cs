using UnityEngine;
using UnityEngine.UI;

public class BlinkOpacity : MonoBehaviour {

	//Defines the minimum opacity
	public float minOpacity;

	//Defines the maximum opacity
	public float maxOpacity;

	//Defines the speed at which the opacity blinks
	public float blinkSpeed;

	// Use this for initialization
	void Start ()
	{
		img = this.GetComponent<Image>();
		// Starts halfway between the bounds, e.g. 0.2 and 1 give 0.6.
		opacity = (minOpacity + maxOpacity) / 2f;
	}

	private Image img;
	private float opacity;
	// Update is called once per frame
	void Update ()
	{
		//Inverts the direction of the opacity if it is not in the min-max range.
		if (opacity < minOpacity || opacity > maxOpacity)
			this.blinkSpeed *= -1;
		
		//Changes the opacity
		this.opacity += this.blinkSpeed;

		//Sets the image opacity
		this.img.color = new Color(this.img.color.r, this.img.color.g, this.img.color.b, this.opacity);
	}
}
