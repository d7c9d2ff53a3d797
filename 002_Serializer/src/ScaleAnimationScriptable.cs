using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scales the transform from one scale to another along a curve in _animationLength seconds of
/// real time, so it also plays while the game is paused.
/// </summary>
[CreateAssetMenu(fileName = "ScaleAnimation", menuName = "Data/Animation/Scale Animation")]
public class ScaleAnimationScriptable : AnimationScriptable
{
	[SerializeField] private Vector3 _startScale = Vector3.zero;
	[SerializeField] private Vector3 _endScale = Vector3.one;
	[SerializeField] private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	public override void SetAnimationState(Transform transform, float state)
	{
		transform.localScale = _startScale + (_endScale - _startScale) * _curve.Evaluate(state);
	}

	public override IEnumerator AnimationRoutine(Transform transform, float delay = 0, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
	{
		if (delay > 0)
		{
			yield return new WaitForSecondsRealtime(delay);
		}
		if (OnAnimationStart != null)
		{
			OnAnimationStart();
		}
		for (float time = 0f; time < _animationLength; time += Time.unscaledDeltaTime)
		{
			transform.localScale = _startScale + (_endScale - _startScale) * _curve.Evaluate(time / _animationLength);
			if (OnAnimationStep != null)
			{
				OnAnimationStep();
			}
			yield return null;
		}
		transform.localScale = _startScale + (_endScale - _startScale) * _curve.Evaluate(1f);
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}
	}
}
