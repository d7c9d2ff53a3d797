using System;

/// <summary>
/// The game's clock for rules that must not follow the device's clock (boosters, energy): the
/// server time GameManager keeps from the time server.
/// </summary>
public class TimeManager : SingletonBase<TimeManager>
{
	/// <summary>Whether the time server has answered, so the server time is known.</summary>
	public bool IsOnline
	{
		get { return SingletonBase<GameManager>.Instance.TimeManagerAvailable(); }
	}

	/// <summary>The server's time now, or DateTime.MinValue while it is not known.</summary>
	public DateTime GetServerTime()
	{
		return SingletonBase<GameManager>.Instance.GetServerTime();
	}
}
