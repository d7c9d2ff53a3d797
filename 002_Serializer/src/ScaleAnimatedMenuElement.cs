/*
 * Animates an element's local scale along separate X and Y easing curves, forward for in and
 * backward for out. Each run is one coroutine kept in _animationRoutine, and the element animates
 * in on its own at Start.
 */
using System.Collections;
using UnityEngine;

public class ScaleAnimatedMenuElement : AnimatedMenuElement
{
	[SerializeField]
	protected AnimationCurve _xEasingIN = null;
	[SerializeField]
	protected AnimationCurve _yEasingIN = null;

	[SerializeField]
	protected AnimationCurve _xEasingOUT = null;
	[SerializeField]
	protected AnimationCurve _yEasingOUT = null;

	public override void AnimateMenuElementIN()
	{
		if( _animationRoutine != null )
		{
			StopCoroutine( _animationRoutine );
		}

		_animationRoutine = ScaleRoutine( 1 );
		StartCoroutine( _animationRoutine );
	}

	public override void AnimateMenuElementOUT()
	{
		if( _animationRoutine != null )
		{
			StopCoroutine( _animationRoutine );
			// A stopped run never reaches its own complete event, so it is raised here to pair the
			// start event that run already raised.
			RaiseAnimatedMenuElementAnimatingCompleteEvent( this );
		}

		_animationRoutine = ScaleRoutine( -1 );
		StartCoroutine( _animationRoutine );
	}

	void Start()
	{
		AnimateMenuElementIN();
	}

	IEnumerator ScaleRoutine( int animationDirection )
	{
		RaiseAnimatedMenuElementAnimatingStartEvent( this );

		Transform myTransform = GetComponent<Transform>();

		float progress = 0.0f;
		float time = 0.0f;

		float delay = animationDirection > 0 ? _animationDelayIN : _animationDelayOUT;
		float animationLength = animationDirection > 0 ? _animationLengthIN : _animationLengthOUT;
		AnimationCurve xEasing = animationDirection > 0 ? _xEasingIN : _xEasingOUT;
		AnimationCurve yEasing = animationDirection > 0 ? _yEasingIN : _yEasingOUT;

		// The starting pose is applied before the delay, so the element holds it while waiting.
		myTransform.localScale = animationDirection > 0 ? new Vector3( xEasing.Evaluate( 0.0f ), yEasing.Evaluate( 0.0f ) ) : new Vector3( xEasing.Evaluate( 1.0f ), yEasing.Evaluate( 1.0f ) );

		if( delay > 0f )
		{
			yield return new WaitForSeconds( delay );
		}

		while( progress < 1.0f )
		{
			time += Time.deltaTime;

			// Example: a 0.5 s length at 0.1 s per frame gives progress 0.2, 0.4 and so on up to
			// 1.0. A zero length divides positive time by zero, which clamps to 1 and ends in one
			// frame.
			progress = Mathf.Clamp01( time / animationLength );

			// Out evaluates the curves at 1 - progress, so it plays them backwards from their end.
			myTransform.localScale = animationDirection > 0 ? new Vector3( xEasing.Evaluate( progress ), yEasing.Evaluate( progress ) ) : new Vector3( xEasing.Evaluate( 1.0f - progress ), yEasing.Evaluate( 1.0f - progress ) );

			yield return null;
		}

		myTransform.localScale = animationDirection > 0 ? new Vector3( xEasing.Evaluate( 1.0f ), yEasing.Evaluate( 1.0f ) ) : new Vector3( xEasing.Evaluate( 0.0f ), yEasing.Evaluate( 0.0f ) );

		_animationRoutine = null;
		RaiseAnimatedMenuElementAnimatingCompleteEvent( this );
	}
}
