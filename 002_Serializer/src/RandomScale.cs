/*
 * Pulses the uniform local scale from a coroutine started on enable. After a wait it eases from
 * scaleMinTarget to scaleMaxTarget through the curve, eases back, and then waits again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RandomScale : MonoBehaviour 
{
	float _scale = 0;
	public float speedMultiplier = 1.0f;
	public bool random = true;
	public AnimationCurve curve;

	void Start () 
	{
	}

	private float _timer = 0.3f;

	public float minTimeToNextScale = 0.1f;
	public float maxTimeToNextScale = 1.0f;
	public float minScaleTime = 0.3f;
	public float maxScaleTime = 0.7f;
	public float scaleMaxTarget = 1f;
	public float scaleMinTarget;

	bool _dirty = true;
	
	void OnEnable () 
	{
		StartCoroutine(Tick());
	}
	
	void Update () 
	{
		if(_dirty)
		{
			// Only x and y are given; the Vector2 converts with z set to 0.
			transform.localScale = new Vector2(_scale,_scale);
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
			_timer -= Time.deltaTime * speedMultiplier;

			if(_timer <= 0)
			{
				float maxTime;
				// Random ramps each take half of a drawn time.
				if(random)
					maxTime = Random.Range(minScaleTime, maxScaleTime) / 2;
				else
					maxTime = maxScaleTime;

				_timer = maxTime;
				while (_timer > 0) 
				{
					_timer -= Time.deltaTime * speedMultiplier;
					// Curve input runs from 0 to 1 going up and from 1 to 0 coming down; with
					// targets 0 and 1, a curve value of 0.5 gives a scale of 0.5.
					_scale = Mathf.Min(scaleMinTarget + curve.Evaluate((1 - (_timer / maxTime))) * (scaleMaxTarget-scaleMinTarget), scaleMaxTarget);
					_dirty = true;
					yield return null;
				}
									
				_timer = maxTime;
				while (_timer > 0) 
				{
					_timer -= Time.deltaTime * speedMultiplier;
					_scale = Mathf.Max(scaleMinTarget + curve.Evaluate(_timer / maxTime) * (scaleMaxTarget-scaleMinTarget), scaleMinTarget);
					_dirty = true;
					yield return null;
				}

				if(random)
					_timer = Random.Range (minTimeToNextScale, maxTimeToNextScale);
				else
					_timer = maxTimeToNextScale;
			}
			yield return null;
		}
	}
}
