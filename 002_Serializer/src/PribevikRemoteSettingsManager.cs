using UnityEngine;

/// <summary>
/// The values the game's remote settings service holds (theme, A/B test group, remote flags).
/// Each read names the value the game uses when the service has none for the key, as when no
/// server has answered.
/// </summary>
public class PribevikRemoteSettingsManager : SingletonBase<PribevikRemoteSettingsManager>
{
	public string GetString(string key, string defaultValue)
	{
		return RemoteSettings.GetString(key, defaultValue);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		return RemoteSettings.GetBool(key, defaultValue);
	}
}
