/*
 * Fades a TrailRenderer's material alpha in while the parent car's input is outside a 0.1 dead
 * zone, and fades it out otherwise, clamped to minAlpha and maxAlpha. With toggleOnlyForward, only
 * negative input counts for player 1 and only positive input for other players.
 */
using UnityEngine;

public class ToggleTrailRendererAlpha : MonoBehaviour {
	public float maxAlpha = 1f;
	public bool toggleOnlyForward;
	public float minAlpha;
	public float speed = 1f;
	float _alpha;
	CarBehavior _car;
	TrailRenderer _trailRenderer;
	Color _origColor;
	
	void Awake () {
		_car = GetComponentInParent<CarBehavior>();
		_trailRenderer = GetComponent<TrailRenderer>();
		// Reading material gives this renderer its own material instance, so alpha changes affect
		// only this trail.
		_origColor = _trailRenderer.material.color;
	}
	
	void Update () {

		float input = _car.Input;

		if (toggleOnlyForward) {
			if(_car.GetPlayer() == 1)
			{
				if(input < -0.1)
					LerpAlpha(1);
				else
					LerpAlpha(-1);
				
			}
			else
			{
				if(input > 0.1)
					LerpAlpha(1);
				else
					LerpAlpha(-1);
			}
			
		} else {
			if(input < -0.1 || input > 0.1)
				LerpAlpha(1);
			else
				LerpAlpha(-1);
		}
	}
	
	void LerpAlpha(int dir)
	{
		if(dir == 1)
		{
			// Example: at speed 1 and 60 fps, alpha rises about 0.0167 per frame, taking one
			// second to go from 0 to 1.
			_alpha += Time.deltaTime * speed;
			_alpha = Mathf.Clamp(_alpha, minAlpha, maxAlpha);
		}
		else
		{
			_alpha -= Time.deltaTime * speed;
			_alpha = Mathf.Clamp(_alpha, minAlpha, maxAlpha);
		}
		
		_trailRenderer.material.color = new Color (_origColor.r, _origColor.g, _origColor.b, _alpha);
	}
}
