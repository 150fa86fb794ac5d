// Stand-in for VoxelBusters Cross Platform Native Plugins: local notifications.
// Scheduled notifications are kept in NotificationService.Scheduled; the host plays the device's part
// with NotificationService.OpenFirstScheduled(), which launches the app from the first kept one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public enum eNotificationRepeatInterval { NONE, MINUTE, HOUR, DAY, WEEK, MONTH, YEAR }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties { }

        internal string ID;
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public string GetNotificationID() { return ID; }
    }

    public class NotificationService
    {
        public static event Action<string, string> DidFinishRegisterForRemoteNotificationEvent;
        public static event Action<CrossPlatformNotification> DidLaunchWithLocalNotificationEvent;

        // Host/test-facing: the scheduled notifications, in scheduling order.
        public static readonly List<CrossPlatformNotification> Scheduled = new List<CrossPlatformNotification>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            Host.Reset += () => { Scheduled.Clear(); DidFinishRegisterForRemoteNotificationEvent = null; DidLaunchWithLocalNotificationEvent = null; };
        }

        public void RegisterNotificationTypes(NotificationType types) { Host.Print("[Notifications] RegisterNotificationTypes " + types); }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            notification.ID = Guid.NewGuid().ToString("N").Substring(0, 12);
            Scheduled.Add(notification);
            Host.Print("[Notifications] schedule " + notification.ID + " at " + notification.FireDate.ToString("yyyy-MM-dd HH:mm") + ": " + notification.AlertBody);
            return notification.ID;
        }

        public void CancelLocalNotification(string id)
        {
            int removed = Scheduled.RemoveAll(n => n.ID == id);
            Host.Print("[Notifications] cancel " + (string.IsNullOrEmpty(id) ? "(none)" : id) + (removed > 0 ? "" : " (not scheduled)"));
        }

        // The device's part: the user opens the first kept notification, which launches the app
        // (DidLaunchWithLocalNotificationEvent is raised on the next frame). False when none is scheduled.
        public static bool OpenFirstScheduled()
        {
            if (Scheduled.Count == 0) { Host.Print("[Notifications] open: none scheduled"); return false; }
            var n = Scheduled[0];
            Scheduled.RemoveAt(0);
            Host.Print("[Notifications] open " + n.ID + ": " + n.AlertBody);
            Host.Later(() => DidLaunchWithLocalNotificationEvent?.Invoke(n));
            return true;
        }
    }
}
