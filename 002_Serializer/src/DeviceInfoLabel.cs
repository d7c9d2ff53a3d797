using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what support needs to know about this device and player. The player's server id comes
/// after the login, so the label fills in until it has everything.
/// </summary>
public class DeviceInfoLabel : MonoBehaviour
{
	public bool HasDeviceAllInfo { get; private set; }

	private void Update()
	{
		if (HasDeviceAllInfo)
		{
			return;
		}
		string playfabId = SingletonBase<GameManager>.Instance.PlayerData.playfabID;
		GetComponent<Text>().text = "Device: " + SystemInfo.deviceModel + "\n" +
			"Device ID: " + SystemInfo.deviceUniqueIdentifier + "\n" +
			"Version: " + CurrentBundleVersion.version + "\n" +
			"Player ID: " + playfabId;
		HasDeviceAllInfo = !string.IsNullOrEmpty(playfabId);
	}
}
