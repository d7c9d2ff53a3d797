/*
 * Scales a UI Text label in and out with eased coroutines and fills in its text on the way in.
 * After the in-delay, the text becomes the localized "next" word plus a round name chosen from the
 * current tournament round. The in- and out-animations share one coroutine slot in _routine, so
 * starting either one stops whichever is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class MatchLabel : MonoBehaviour
{
	#region Fields

	// animation variables
	[SerializeField] private float _inAnimationDuration = 0.5f;
	/// <summary>
	/// The in curve runs from 0 to 1, so the label grows from nothing to full size; the out curve
	/// below runs from 1 to 0 and shrinks it away.
	/// </summary>
	[SerializeField] private AnimationCurve _inAnimationEasing = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField] private float _outAnimationDuration = 0.5f;
	[SerializeField] private AnimationCurve _outAnimationEasing = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
	[Header("Animation Variables"), SerializeField] private float _inDelay;
	[SerializeField] private float _outDelay;

	/// <summary>
	/// Holds the running animation so the next AnimateIN, AnimateOUT or OnDisable can stop it; the
	/// routine sets it back to null when it ends.
	/// </summary>
	private IEnumerator _routine;

	/// <summary>
	/// Round-to-key table, searched in order; the first entry whose Round matches is used.
	/// </summary>
	[SerializeField] private RoundNames[] _roundNames;

	[System.Serializable]
	private struct RoundNames {
		public int Round;
		public string RoundName;
	}

	#endregion

	#region Unity Callbacks

	/// <summary>
	/// Each enable replays the in-animation, which also refreshes the text.
	/// </summary>
	private void OnEnable() {
		AnimateIN();
	}

	private void OnDisable() {
		if ( _routine != null ) {
			StopCoroutine( _routine );
		}
	}

	#endregion

	#region Public API

	public void ShowLabel() {
		AnimateIN();
	}

	public void HideLabel() {
		AnimateOUT();
	}
	#endregion

	#region Private Functions

	/// <summary>
	/// If no entry matches the current round, matchName stays empty and the label shows only the
	/// "next" string and a trailing space.
	/// </summary>
	private void InitLabel()
	{
		int currentRound = SingletonBase<GameManager>.Instance.PlayerData.tournamentRound;
		string matchName = string.Empty;
		for ( int i = 0; i < _roundNames.Length; i++ ) {
			if ( currentRound == _roundNames[i].Round ) {
				// The key "match" is not looked up directly; for round 3 it formats "match_x" with
				// "3" instead.
				if ( _roundNames[i].RoundName == "match" ) {
					matchName = SingletonBase<LocalizationManager>.Instance.GetFormattedString( "match_x", currentRound.ToString() );
				} else {
					matchName = SingletonBase<LocalizationManager>.Instance.GetString( _roundNames[i].RoundName );
				}
				break;
			}
		}
		StringBuilder sb = new StringBuilder();
		sb.Append( SingletonBase<LocalizationManager>.Instance.GetString( "next" ) );
		sb.Append( " " );
		sb.Append( matchName );
		Text text = GetComponent<Text>();
		text.text = sb.ToString();
	}

	private void AnimateIN() {
		if ( _routine != null ) {
			StopCoroutine( _routine );
		}
		// Direction +1 selects the in settings, -1 the out settings.
		_routine = AnimationRoutine( 1 );
		StartCoroutine( _routine );
	}

	private void AnimateOUT() {
		if ( _routine != null ) {
			StopCoroutine( _routine );
		}
		_routine = AnimationRoutine( -1 );
		StartCoroutine( _routine );
	}

	private IEnumerator AnimationRoutine( int direction ) {
		Transform selfTransform = transform;
		// Scaling in always starts from zero; scaling out keeps the current scale until the first
		// curve value is applied.
		selfTransform.localScale = direction > 0 ? Vector3.zero : selfTransform.localScale;

		float timer = 0.0f;
		float t = 0.0f;
		float e = 0.0f;
		float delay = direction > 0 ? _inDelay : _outDelay;
		float duration = direction > 0 ? _inAnimationDuration : _outAnimationDuration;
		AnimationCurve easing = direction > 0 ? _inAnimationEasing : _outAnimationEasing;

		// The text is set only after this delay, so it changes while the label is still at zero
		// scale.
		yield return new WaitForSeconds( delay );

		if (direction > 0)
		{
			InitLabel();
		}

		while ( t < 1.0f ) {
			timer += Time.deltaTime;
			// Clamping makes the last frame evaluate the curve at exactly 1; with duration 0.5 and
			// 0.2s frames, t goes 0.4, 0.8, 1.0, then the loop ends.
			t = timer / duration;
			t = Mathf.Clamp01( t );
			e = easing.Evaluate( t );
			// Z stays 1 so only the on-screen width and height animate.
			selfTransform.localScale = new Vector3( e, e, 1.0f );
			yield return null;
		}

		_routine = null;
	}

	#endregion
}
