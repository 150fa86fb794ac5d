// Stand-in for the OneSignal Unity SDK (remote push notifications): init, permission prompt and state.
// No pushes arrive here; the permission prompt is answered "accepted" on the next frame.
using UnityEngine;

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void PromptForPushNotificationsUserResponse(bool accepted);

    static bool _prompted, _subscribed;
    static OSInFocusDisplayOption _inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Hook() { Host.Reset += () => { _prompted = _subscribed = false; _inFocusDisplayType = OSInFocusDisplayOption.InAppAlert; }; }

    public static OSInFocusDisplayOption inFocusDisplayType
    {
        get { return _inFocusDisplayType; }
        set { _inFocusDisplayType = value; Host.Print("[OneSignal] inFocusDisplayType " + value); }
    }

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel) { Host.Print("[OneSignal] SetLogLevel " + logLevel + " " + visualLevel); }

    public static UnityBuilder StartInit(string appID) { return new UnityBuilder { appID = appID }; }

    public class UnityBuilder
    {
        internal string appID;
        internal NotificationOpened notificationOpenedDelegate;
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { notificationOpenedDelegate = inNotificationOpenedDelegate; return this; }
        /// <summary>
        /// Only prints. The real EndInit starts the SDK with the app ID and wires up the stored
        /// handler, which this stub never calls.
        /// </summary>
        public void EndInit() { Host.Print("[OneSignal] Init " + appID); }
    }

    public static void PromptForPushNotificationsWithUserResponse(PromptForPushNotificationsUserResponse inDelegate)
    {
        Host.Print("[OneSignal] PromptForPushNotifications");
        Host.Later(() => { _prompted = _subscribed = true; inDelegate?.Invoke(true); });
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        return new OSPermissionSubscriptionState
        {
            permissionStatus = new OSPermissionState { hasPrompted = _prompted },
            subscriptionStatus = new OSSubscriptionState { subscribed = _subscribed },
        };
    }
}

/// <summary>
/// Empty here, while the real result carries the opened notification and the action taken.
/// </summary>
public class OSNotificationOpenedResult { }
public class OSPermissionState { public bool hasPrompted; }
public class OSSubscriptionState { public bool subscribed; }
public class OSPermissionSubscriptionState { public OSPermissionState permissionStatus; public OSSubscriptionState subscriptionStatus; }

namespace OneSignalPush.MiniJSON
{
    // OneSignal's bundled JSON helper: OneSignalController imports the namespace; nothing calls it.
    public static class Json { }
}
