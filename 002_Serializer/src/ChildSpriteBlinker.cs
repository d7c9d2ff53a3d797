/*
 * Works like the Image blinker but on child SpriteRenderers, capped at maxOpacity. Every blinkTime
 * seconds the next sprite becomes current, and over fadeTime it fades in while the previous one
 * fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildSpriteBlinker : MonoBehaviour
{
	protected SpriteRenderer[] _sprites;
	private int _currentIndex;
	private int _previousIndex;
	private float _currentOpacity;
	private float _previousOpacity;

	public float blinkTime = 0.1f;
	public float fadeTime = 0.02f;
	public float maxOpacity = 1.0f;

	private float _timer = 0;

	void Start()
	{
		_sprites = GetComponentsInChildren<SpriteRenderer>();
		if( _sprites == null )
			return;

		foreach( SpriteRenderer spr in _sprites )
		{
			spr.enabled = false;
		}

		// Sprite 0 starts visible, and previous points at the last sprite, so the first step wraps
		// cleanly.
		_previousIndex = _sprites.Length - 1;
		_sprites[_currentIndex].enabled = true;
	}

	void Update ()
	{
		_timer -= Time.deltaTime;
		if (_timer <= 0)
		{			
			// The timer keeps any overshoot, so the cycle stays on schedule at uneven frame rates.
			_timer += blinkTime;

			_sprites[_previousIndex].enabled = false;
			
			_previousIndex = _currentIndex;
			
			_currentIndex++;
			if( _currentIndex >= _sprites.Length )
				_currentIndex = 0;

			SpriteRenderer spr = _sprites[_currentIndex];
			spr.enabled = true;
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 0.0f);
		}

		// With maxOpacity 0.6, the current sprite rises to 0.6 while the previous drops from 0.6
		// to 0, so the two alphas always sum to maxOpacity.
		float newOpacity = Mathf.Clamp((blinkTime - _timer)/fadeTime, 0.0f, 1.0f) * maxOpacity;

		SpriteRenderer cSpr = _sprites[_currentIndex];
		cSpr.color = new Color (cSpr.color.r, cSpr.color.g, cSpr.color.b, newOpacity); 

		SpriteRenderer pSpr = _sprites[_previousIndex];
		pSpr.color = new Color (pSpr.color.r, pSpr.color.g, pSpr.color.b, maxOpacity - newOpacity); 
	}
}
