using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the particles of a coin or ticket effect from where they are emitted to a target, one
/// after another; each landing is reported. The effect sits at its default place between uses.
/// </summary>
public class ParticleAttraction : MonoBehaviour
{
	public Transform target;
	public float flightTime = 0.6f;
	/// <summary>Time between two particles setting off.</summary>
	public float interval = 0.05f;
	/// <summary>Whether the effect removes itself once every particle has landed.</summary>
	public bool destroyWhenDone;

	private Vector3 _defaultPosition;
	private readonly List<KeyValuePair<float, Action>> _landings = new List<KeyValuePair<float, Action>>();

	private void Awake()
	{
		_defaultPosition = transform.position;
	}

	public void RestoreDefaultPosition()
	{
		transform.position = _defaultPosition;
	}

	/// <summary>Sends count particles from a place to the target; onLanded runs for each as it lands.</summary>
	public void Attract(Vector3 from, int count, Action onLanded)
	{
		transform.position = from;
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null)
		{
			particles.Emit(count);
		}
		for (int i = 0; i < count; i++)
		{
			_landings.Add(new KeyValuePair<float, Action>(Time.time + flightTime + i * interval, onLanded));
		}
	}

	private void Update()
	{
		while (_landings.Count > 0 && _landings[0].Key <= Time.time)
		{
			Action onLanded = _landings[0].Value;
			_landings.RemoveAt(0);
			if (onLanded != null)
			{
				onLanded();
			}
			if (_landings.Count == 0 && destroyWhenDone)
			{
				Destroy(gameObject);
			}
		}
	}
}
