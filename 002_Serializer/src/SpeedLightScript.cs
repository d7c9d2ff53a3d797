/*
 * Makes a sprite light fade in while a "Tyre" object is inside its trigger and fade out after it
 * leaves, and adds one boost step to the tyre on each entry. A state value drives one UpdateColor
 * coroutine: 1 fades in, 2 holds, -1 fades out, 0 stops.
 */
using System.Collections;
using UnityEngine;

public class SpeedLightScript : MonoBehaviour
{
	SpriteRenderer rend;
	Color def;
	int state;
	bool routineRunning;

	float soundTimer;
	/// <summary>
	/// Each enable starts the light hidden and transparent, reusing the sprite's color with alpha
	/// 0.
	/// </summary>
	void OnEnable()
	{
		rend = GetComponent<SpriteRenderer>();
		rend.enabled = false;
		def = rend.color;
		def.a = 0;
		rend.color = def;
		state = 0;
	}


	IEnumerator Timer()
	{


		while (soundTimer > 0)
		{
			soundTimer -= Time.deltaTime;
			yield return null;
		}
		soundTimer = 0;
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Tyre"))
		{
			other.gameObject.GetComponent<TyreBehaviour>().boostSteps++;
			// Timer counts soundTimer down from 0.5 s; entries during that time do not restart it.
			if (soundTimer <= 0)
			{
				soundTimer = 0.5f;
				StartCoroutine(Timer());
			}
			state = 1;
			// Without this flag, a repeat entry would start a second fade coroutine; setting state
			// alone retargets the one already running.
			if (!routineRunning)
				StartCoroutine(UpdateColor());
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Tyre"))
		{
			state = -1;
		}
	}

	IEnumerator UpdateColor()
	{
		routineRunning = true;
		rend.enabled = true;

		while (state != 0)
		{
			if (state == 1)
			{
				// Alpha rises 0.3 per frame (0, 0.3, 0.6, 0.9, 1.2), so full brightness is reached
				// in four frames and then held.
				def.a += 0.3f;
				rend.color = def;
				if (def.a >= 1)
					state = 2;
			}
			else if (state == -1)
			{
				def.a -= 0.1f;
				rend.color = def;
				if (def.a <= 0)
					break;
			}

			yield return null;
		}

		routineRunning = false;
		rend.enabled = false;
	}
}
