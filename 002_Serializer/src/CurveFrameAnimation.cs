/*
 * Each update picks a sprite by sampling an animation curve at speed-scaled elapsed time and
 * rounding the result to a frame index.
 */
using UnityEngine;

/// <summary>
/// Curve driven frame-by-frame sprite animation.
/// </summary>
public class CurveFrameAnimation : MonoBehaviour {
	public float speed = 1.0f;
	public AnimationCurve frameCurve;
	public Sprite[] _frames;
	
	SpriteRenderer _spriteRenderer;
	int _activeFrame;
	float _timer;

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Update () 
	{
		_timer += Time.deltaTime * speed;

		int frame = (int) Mathf.Round(frameCurve.Evaluate(_timer));
		if(_activeFrame != frame)
		{
			// An out-of-range curve value, such as 7 with five frames, is clamped to index 4.
			frame = Mathf.Clamp(frame, 0, _frames.Length - 1);
			
			_activeFrame = frame;
			_spriteRenderer.sprite = _frames[frame];
		}
	}
}
