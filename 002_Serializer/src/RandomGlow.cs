/*
 * Animates an image's alpha in glow pulses from a coroutine started on enable: wait, ramp from
 * glowMinTarget up to glowMaxTarget, ramp back down, repeat. Update copies the value into the
 * color.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RandomGlow : MonoBehaviour 
{
	float _glow = 0;
	public float speedMultiplier = 1.0f;
	public bool random = true;
	protected Image _image;

	void Start () 
	{
		_image = GetComponent<Image>();
	}

	private float _timer = 0.3f;

	public float minTimeToNextGlow = 0.1f;
	public float maxTimeToNextGlow = 1.0f;
	public float minGlowTime = 0.3f;
	public float maxGlowTime = 0.7f;
	public float glowMaxTarget = 1f;
	public float glowMinTarget;

	bool _dirty = true;
	
	void OnEnable () 
	{
		StartCoroutine(Tick());
	}
	
	void Update () 
	{
		if(_dirty)
		{
			_image.color = new Color(1,1,1,_glow);
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	IEnumerator Tick()
	{
		while (true) 
		{
			// speedMultiplier scales all timing, so a value of 2 runs twice as fast.
			_timer -= Time.deltaTime * speedMultiplier;

			if(_timer <= 0)
			{
				float maxTime;
				if(random)
					maxTime = Random.Range(minGlowTime, maxGlowTime) / 2;
				else
					maxTime = maxGlowTime;

				_timer = maxTime;
				while (_timer > 0) 
				{
					_timer -= Time.deltaTime * speedMultiplier;
					// Capped at 1 because it is an alpha.
					_glow = Mathf.Min(glowMinTarget + ((1 - (_timer / maxTime)) * (glowMaxTarget-glowMinTarget)), 1);
					_dirty = true;
					yield return null;
				}
									
				_timer = maxTime;
				while (_timer > 0) 
				{
					_timer -= Time.deltaTime * speedMultiplier;
					_glow = Mathf.Max(glowMinTarget + (_timer / maxTime) * (glowMaxTarget-glowMinTarget), glowMinTarget);
					_dirty = true;
					yield return null;
				}

				if(random)
					_timer = Random.Range (minTimeToNextGlow, maxTimeToNextGlow);
				else
					_timer = maxTimeToNextGlow;
			}
			yield return null;
		}
	}
}
