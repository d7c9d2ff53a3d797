/*
 * Fades the alpha of a Graphic on the given transform between two serialized values along a curve.
 * SetAnimationState jumps straight to a 0–1 point, while the caller-run coroutine plays the whole
 * fade over unscaled time and fires optional start, per-frame and completion callbacks.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of the transform's graphic (an image or a text) from one value to another along
/// a curve in _animationLength seconds of real time.
/// </summary>
[CreateAssetMenu(fileName = "GraphicAlphaFadeAnimation", menuName = "Data/Animation/Graphic Alpha Fade Animation")]
public class GraphicAlphaFadeAnimationScriptable : AnimationScriptable
{
	[SerializeField] private float _startAlpha = 1f;
	[SerializeField] private float _endAlpha = 0f;
	[SerializeField] private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public override void SetAnimationState(Transform transform, float state)
	{
		// The state passes through the curve, then lerps the alpha: start 1, end 0, linear curve,
		// state 0.25 gives alpha 0.75.
		SetAlpha(transform.GetComponent<Graphic>(), Mathf.Lerp(_startAlpha, _endAlpha, _curve.Evaluate(state)));
	}

	public override IEnumerator AnimationRoutine(Transform transform, float delay = 0, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
	{
		Graphic graphic = transform.GetComponent<Graphic>();
		if (delay > 0)
		{
			// A realtime wait, so the delay still passes while Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(delay);
		}
		if (OnAnimationStart != null)
		{
			OnAnimationStart();
		}
		for (float time = 0f; time < _animationLength; time += Time.unscaledDeltaTime)
		{
			SetAlpha(graphic, Mathf.Lerp(_startAlpha, _endAlpha, _curve.Evaluate(time / _animationLength)));
			if (OnAnimationStep != null)
			{
				OnAnimationStep();
			}
			yield return null;
		}
		// The loop stops before reaching 1, so the end value is set here; with _animationLength 0
		// or less, this is the only value set.
		SetAlpha(graphic, Mathf.Lerp(_startAlpha, _endAlpha, _curve.Evaluate(1f)));
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}
	}

	private void SetAlpha(Graphic graphic, float alpha)
	{
		// Color is a struct, so it is copied, changed and assigned back.
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}
}
