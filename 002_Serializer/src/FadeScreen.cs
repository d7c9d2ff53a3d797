using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen graphic that covers (alpha 1) or reveals (alpha 0) the screen between scenes.
/// </summary>
public class FadeScreen : MonoBehaviour
{
	[SerializeField]
	private Graphic _graphic;

	private void Awake()
	{
		if (_graphic == null)
		{
			_graphic = GetComponent<Graphic>();
		}
	}

	/// <summary>
	/// Fades the graphic's alpha from its current value to targetAlpha over duration seconds, after
	/// waiting delay seconds; the callbacks come at the start, on each step and at the end.
	/// </summary>
	public IEnumerator GetFadeRoutine(float targetAlpha, float duration, float delay = 0f, Action onFadeStart = null,
	                                  Action onFadeStep = null, Action onFadeComplete = null)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		Color color = _graphic.color;
		float startAlpha = color.a;

		if (onFadeStart != null)
		{
			onFadeStart();
		}

		float time = 0f;
		while (time < duration)
		{
			time += Time.deltaTime;
			color.a = Mathf.Lerp(startAlpha, targetAlpha, time / duration);
			_graphic.color = color;

			if (onFadeStep != null)
			{
				onFadeStep();
			}
			yield return null;
		}

		color.a = targetAlpha;
		_graphic.color = color;

		if (onFadeComplete != null)
		{
			onFadeComplete();
		}
	}
}
