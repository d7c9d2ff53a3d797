/*
 * Drives a sprite's alpha in one of two modes; the default mode is PingPong. PingPong oscillates
 * alpha between minAlpha and 1 over fadeDuration, based on global time. FadeOut is armed by
 * assigning FadeMode. It waits waitTime, then lowers alpha linearly to zero over fadeTime,
 * starting from the alpha at assignment.
 */
using UnityEngine;


public class SpriteRendererAlphaFade : MonoBehaviour {
	public float fadeDuration = 1f;
	public enum Mode{PingPong, FadeOut};
	public float minAlpha = 0f;

	public float waitTime = 1f;
	public float fadeTime = 1f;

	SpriteRenderer _spriteRenderer;
	float _alpha;
	Color _origColor;
	Mode _fadeMode;
	float _fadeTimer, _waitTimer = 0f;
	float _startFadeTime, _startAlpha;
	Renderer _renderer;

	public Mode FadeMode{
		get { return _fadeMode;}
		// Assigning FadeOut restarts the wait and the fade and samples the current alpha, so
		// assign it only after Awake.
		set {
			_fadeMode = value;

			if (_fadeMode == Mode.FadeOut) {
				_waitTimer = waitTime;
				_fadeTimer = fadeTime;
				_startFadeTime = fadeTime;
				_startAlpha = _spriteRenderer.color.a;
			}
		}
	}
	
	void Awake () {
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_origColor = _spriteRenderer.color;	
	}
	
	void Update () {
		if(_fadeMode == Mode.PingPong)
		{
			// Example: with fadeDuration 1 and Time.time 1.5, PingPong gives 0.5, which normalizes
			// to 0.5, placing alpha halfway between minAlpha and 1.
			float newAlphaNormalized = Mathf.PingPong(Time.time, fadeDuration) / fadeDuration;
			_alpha = Mathf.Lerp(minAlpha, 1, newAlphaNormalized);
			
			Color oldColor = _spriteRenderer.color;
			
			this._spriteRenderer.color = new Color(oldColor.r, oldColor.g, oldColor.b,_alpha);
		}
		else if(_fadeMode == Mode.FadeOut)
		{
			if(_waitTimer > 0f)
			{
				_waitTimer -= Time.deltaTime;
				return;
			}
			else if(_fadeTimer > 0)
			{
				_fadeTimer -= Time.deltaTime;

				// Clamping ensures the last step lands exactly on alpha 0 rather than a negative
				// value.
				if(_fadeTimer < 0)
				{
					_fadeTimer = 0;
				}

				_alpha = (_fadeTimer/_startFadeTime) * _startAlpha; 

				Color oldColor = _spriteRenderer.color;
				this._spriteRenderer.color = new Color(oldColor.r, oldColor.g, oldColor.b,_alpha);
			}
		}
	}
}
