/*
 * SportsBackgroundUI holds the renderers of a sports backdrop and can tint or toggle them
 * together; SportsBackground is a serializable set of sprites tagged with a sports type and an
 * event type.
 */
using System;
using UnityEngine;

[Serializable]
public class SportsBackgroundUI
{
	public SportsBackground SB;
	public SpriteRenderer Background;
	public SpriteRenderer ArenaLeft;
	public SpriteRenderer ArenaRight;
	public SpriteRenderer ArenaRepeatable;

	/// <summary>
	/// Tints white with the given alpha; arenasOnly skips the background, backgroundOnly skips the
	/// three arena pieces, and both true changes nothing.
	/// </summary>
	public void SetOpacity(float opacity, bool arenasOnly = false, bool backgroundOnly = false)
	{
		Color colorWithOpacity = new Color(1f, 1f, 1f, opacity);
		if (!arenasOnly)
		{
			Background.color = colorWithOpacity;
		}

		if (!backgroundOnly)
		{
			ArenaLeft.color = colorWithOpacity;
			ArenaRight.color = colorWithOpacity;
			ArenaRepeatable.color = colorWithOpacity;
		}
	}

	public void Disable()
	{
		onOff(false);
	}

	public void Enable()
	{
		onOff(true);
	}

	private void onOff(bool turnOn)
	{
		Background.enabled = turnOn;
		ArenaLeft.enabled = turnOn;
		ArenaRight.enabled = turnOn;
		ArenaRepeatable.enabled = turnOn;
	}
}

[Serializable]
public class SportsBackground
{
	[SerializeField] public Utils.SportsType sType;
	[SerializeField] public Utils.SpecialEventType eType;
	[SerializeField] public Sprite Background;
	[SerializeField] public Sprite ArenaLeft;
	[SerializeField] public Sprite ArenaRight;
	[SerializeField] public Sprite ArenaRepeatable;
}
