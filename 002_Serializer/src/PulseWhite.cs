using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A white overlay that pulses in and out over a button until stopped, to draw the player to it.
/// </summary>
[RequireComponent(typeof(Image))]
public class PulseWhite : MonoBehaviour
{
	public float maxAlpha = 0.6f;
	/// <summary>Seconds of one pulse, in and out.</summary>
	public float pulseLength = 1f;

	private Coroutine _pulseRoutine;

	public void Flash()
	{
		if (_pulseRoutine != null)
		{
			return;
		}
		_pulseRoutine = StartCoroutine(PulseRoutine());
	}

	public void Stop()
	{
		if (_pulseRoutine != null)
		{
			StopCoroutine(_pulseRoutine);
			_pulseRoutine = null;
		}
		SetAlpha(0f);
	}

	private IEnumerator PulseRoutine()
	{
		float time = 0f;
		while (true)
		{
			SetAlpha(maxAlpha * Mathf.PingPong(time * 2f / pulseLength, 1f));
			time += Time.deltaTime;
			yield return null;
		}
	}

	private void SetAlpha(float alpha)
	{
		Image image = GetComponent<Image>();
		image.color = new Color(1f, 1f, 1f, alpha);
	}
}
