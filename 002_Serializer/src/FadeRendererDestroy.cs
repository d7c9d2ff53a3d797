/*
 * After StartFade, fades one sprite's alpha out over the given time, optionally fades a second
 * sprite in, and then destroys this object.
 */
using UnityEngine;

public class FadeRendererDestroy : MonoBehaviour 
{
	SpriteRenderer img;
	SpriteRenderer orig;

	float timeToFade = 1;
	float currentTime;

	void Update () 
	{
		if(img)
		{
			// Time is reduced before alpha is computed, so the first frame already shows less than
			// full alpha.
			currentTime -= Time.deltaTime;

			Color c = img.color;
			c.a = currentTime/ timeToFade;
			img.color = c;

			if(orig != null)
			{
				Color o = orig.color;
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
	
	public void StartFade(float fadetime, SpriteRenderer img, SpriteRenderer original = null)
	{
		timeToFade = fadetime;
		if (timeToFade <=0) 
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
