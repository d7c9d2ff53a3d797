/*
 * Pulses this object's local scale up and down between min and max while enabled, starting on
 * enable if DoOnEnable is set, and restores the scale captured in Start on disable.
 */
using UnityEngine;
using System.Collections;

public class PulseButton : MonoBehaviour
{
	public float max = 1.5F;
	public float min = 1F;
	public float stepSize = 0.2F;
	public bool DoOnEnable;
	
	private Vector3 origVector = Vector3.zero;
	private Vector3 stepVector = Vector3.one;
	private bool pulse;
	private bool grow = true;
	private bool started;
	private Vector3 scale = Vector3.one;
	
	// Use this for initialization
	void Start ()
	{
		origVector = this.gameObject.transform.localScale;
		started = true;
		if (DoOnEnable)
		{
			Pulse ();
		}
		
	}
	
	public void OnEnable ()
	{
		// started keeps Pulse from running before Start has saved origVector; Start itself handles
		// the first enable.
		if (started && DoOnEnable)
		{
			Pulse ();
		}
	}
	
	public void Pulse ()
	{
		if (pulse)
		{
			return;
		}
		
		pulse = true;
		stepVector = Vector3.one;
		stepVector *= stepSize;
		StartCoroutine (Pulsate ());
	}
	
	public void OnDisable ()
	{
		if (started)
		{
			this.gameObject.transform.localScale = origVector;
		}
		// Clearing pulse ends the Pulsate loop and lets Pulse start again.
		pulse = false;
	}
	
	IEnumerator Pulsate ()
	{
		while (pulse)
		{
			if (grow)
			{
				// With stepSize 0.2, scale grows 0.2 per second, so going from 1 to past 1.5 takes
				// about 2.5 seconds.
				scale += stepVector * Time.deltaTime;
				if (scale.x > max)
				{
					grow = false;
				}
			} else
			{
				scale -= stepVector * Time.deltaTime;
				
				if (scale.x < min)
				{
					grow = true;
				}
			}
			this.gameObject.transform.localScale = scale;
			yield return null;
		}
	}
}
