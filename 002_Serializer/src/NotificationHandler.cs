using System;
using UnityEngine;
using UnityEngine.iOS;

/// <summary>
/// The game's local notifications. The player is asked once whether to use them; the answer is the
/// setting the settings screen toggles (a missing key counts as on). While it is on, the device is
/// told when the energy will be full again.
/// </summary>
public static class NotificationHandler
{
	/// <summary>Asks the player through the notification dialog, unless the setting has been chosen already.</summary>
	public static void AskNotifications()
	{
		if (PlayerPrefs.HasKey(PlayerPrefsKeys.USE_NOTIFICATIONS))
		{
			return;
		}
		SingletonBase<DialogManager>.Instance.GetDialog<NotificationDialog>().Show(SingletonBase<LocalizationManager>.Instance.GetString("ask_notifications"), delegate
		{
			SetUseNotifications(1);
		}, delegate
		{
			// Off is stored as -1, as the settings toggle stores it, so the toggle can turn it on again.
			SetUseNotifications(-1);
		});
	}

	/// <summary>Drops what was scheduled and, while notifications are on, schedules the full-energy notification.</summary>
	public static void SetAllNotifications()
	{
		NotificationServices.CancelAllLocalNotifications();
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.USE_NOTIFICATIONS, 1) <= 0)
		{
			return;
		}
		TimeSpan untilFull = SingletonBase<ResourceManager>.Instance.TimeToFullEnergy;
		if (untilFull > TimeSpan.Zero)
		{
			LocalNotification notification = new LocalNotification();
			notification.fireDate = DateTime.Now + untilFull;
			notification.alertBody = SingletonBase<LocalizationManager>.Instance.GetString("notification_energy_full");
			NotificationServices.ScheduleLocalNotification(notification);
		}
	}

	private static void SetUseNotifications(int value)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.USE_NOTIFICATIONS, value);
		PlayerPrefs.Save();
		SetAllNotifications();
	}
}
