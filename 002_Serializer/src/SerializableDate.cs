using System;
using UnityEngine;

/// <summary>
/// A calendar day the inspector can edit (the engine cannot serialize DateTime).
/// </summary>
[Serializable]
public class SerializableDate
{
	[SerializeField]
	private int year = 2017;
	[SerializeField]
	private int month = 1;
	[SerializeField]
	private int day = 1;

	/// <summary>The day at midnight.</summary>
	public DateTime GetDate()
	{
		return new DateTime(year, month, day);
	}
}
