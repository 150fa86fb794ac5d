using UnityEngine;

#if UNITY_IOS
using NotificationServices = UnityEngine.iOS.NotificationServices;
using NotificationType = UnityEngine.iOS.NotificationType;
#elif UNITY_ANDROID
using OneSignalPush.MiniJSON;
#endif

public class OneSignalController : MonoSingleton<OneSignalController>
{

	[SerializeField]
	private string _appID;
    static OneSignal.NotificationOpened cc;
    // Use this for initialization
    void Start()
    {
        if (Debug.isDebugBuild)
        {
			OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.INFO, OneSignal.LOG_LEVEL.INFO);
        }

        OneSignal.StartInit(_appID).HandleNotificationOpened(HandleNotificationOpened).EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    // Gets called when the player opens the notification.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {

    }

    void OnPermissionResponse(bool accepted)
    {

    }

    public void PromptForPermission()
    {
        OneSignal.PromptForPushNotificationsWithUserResponse(OnPermissionResponse);
    }

    public bool HasGrantedPermission()
    {
        return OneSignal.GetPermissionSubscriptionState().subscriptionStatus.subscribed;
    }

    public bool HasBeenPromptedForPermission()
    {
        return OneSignal.GetPermissionSubscriptionState().permissionStatus.hasPrompted;
    }
}
