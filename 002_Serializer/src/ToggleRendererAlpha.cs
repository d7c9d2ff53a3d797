/*
 * Fades a sprite's alpha in while the parent car's input is outside a 0.1 dead zone, and fades it
 * out otherwise. The alpha moves at speed units per second and stays within minAlpha and maxAlpha.
 * With toggleOnlyForward, only forward input counts: negative for player 1, positive for any other
 * player.
 */
using UnityEngine;

public class ToggleRendererAlpha : MonoBehaviour {
	public float maxAlpha = 1f;
	public bool toggleOnlyForward;
	public float minAlpha;
	public float speed = 1f;
	float _alpha;
	CarBehavior _car;
	SpriteRenderer _spriteRenderer;
	Color _origColor;

	void Awake () {
		_car = GetComponentInParent<CarBehavior>();
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_origColor = _spriteRenderer.color;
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
			_alpha += Time.deltaTime * speed;
			_alpha = Mathf.Clamp(_alpha, minAlpha, maxAlpha);
		}
		else
		{
			_alpha -= Time.deltaTime * speed;
			_alpha = Mathf.Clamp(_alpha, minAlpha, maxAlpha);
		}

		// The colour is rebuilt from the one saved in Awake, so tint changes made elsewhere are
		// overwritten.
		_spriteRenderer.color = new Color (_origColor.r, _origColor.g, _origColor.b, _alpha);
	}
}
