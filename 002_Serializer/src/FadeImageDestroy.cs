/*
 * Fades a UI image out over a set time and then destroys this object; an optional second image
 * fades in and ends fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImageDestroy : MonoBehaviour {

	private float timeToFade;
	private float currentTime;
	private Image img;
	private Image orig;
    // Update is called once per frame
    void Update () 
	{
		if (img != null)
		{
			Color c = img.color;
			c.a = currentTime/ timeToFade;
			currentTime -= Time.deltaTime;
			img.color = c;

			if(orig != null)
			{
				Color o = orig.color;
				// This alpha is elapsed seconds, so with fadetime 2 it reaches 1 after one second.
				o.a = (timeToFade-currentTime);
				orig.color = o;
			}

			if (currentTime <= 0)
			{
				if(orig != null)
				{
					Color o = orig.color;
					o.a = 1;
					orig.color = o;
				}
				Destroy(this.gameObject);
			}
		}
    }

	public void StartFade(float fadetime, Image img, Image original = null)
	{
		timeToFade = fadetime;
		// Zero or negative times become 0.1, so the alpha division stays defined.
		if (timeToFade <=0 )
		{
			timeToFade = 0.1f;
		}
		this.img = img;
		this.orig = original;
		currentTime = timeToFade;
		
		if(this.orig)
		{
			Color o = orig.color;
			o.a = (timeToFade-currentTime);
			orig.color = o;
		}
	}
}
