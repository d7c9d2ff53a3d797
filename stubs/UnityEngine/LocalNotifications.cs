// Stand-in for the Unity engine (a device: plain, see README): the device's local notifications,
// UnityEngine.iOS.NotificationServices. It keeps what is scheduled until it is cancelled; nothing
// is shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertBody { get; set; }
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

        public static LocalNotification[] scheduledLocalNotifications { get { return s_Scheduled.ToArray(); } }
        public static void ScheduleLocalNotification(LocalNotification notification) { s_Scheduled.Add(notification); }
        public static void CancelAllLocalNotifications() { s_Scheduled.Clear(); }
    }
}
