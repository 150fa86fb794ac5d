/*
 * Schedules local notifications for daily rewards and offline earnings through the native plugin,
 * and records analytics when the app opens from one. Awake registers alert, badge and sound types
 * and replaces the stored offline-earnings notification with a fresh one. Each scheduling call
 * stores the returned ID in PersistenceEngine. The launch handler compares the ID of the
 * notification that opened the app with the stored offline-earnings ID to tell the two kinds
 * apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NotificationsController : MonoSingleton<NotificationsController> {

	protected override void Awake()
	{
		base.Awake();
		NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);

        UnscheduleOfflineEarningNotification(); 
		ScheduleOfflineEarningNotification();
	}

	
	private void OnEnable()
	{
		NotificationService.DidFinishRegisterForRemoteNotificationEvent			+= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent					+= DidLaunchWithLocalNotificationEvent;
	}

	
	private void OnDisable()
	{
		NotificationService.DidFinishRegisterForRemoteNotificationEvent 		-= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent					-= DidLaunchWithLocalNotificationEvent;
	}

	#region Delegate methods

	private void DidLaunchWithLocalNotificationEvent(CrossPlatformNotification _notification)
	{
		// Any notification that is not the stored offline-earnings one is counted as a daily
		// reward.
		if (PersistenceEngine.Instance.OfflineEarningsLocalNotificationID == _notification.GetNotificationID())
		{
			PersistenceEngine.Instance.OfflineEarningsNotificationOpenCount++;
			// The running open count is appended, so the third open sends
			// "Notification:OfflineEarning:3".
			GameAnalytics.NewDesignEvent("Notification:OfflineEarning:" + PersistenceEngine.Instance.OfflineEarningsNotificationOpenCount);
		}
		else
		{
			PersistenceEngine.Instance.DailyRewardNotificationOpenCount++;
			GameAnalytics.NewDesignEvent("Notification:DailyReward:" + PersistenceEngine.Instance.DailyRewardNotificationOpenCount);
		}


	}

	private void DidFinishRegisterForRemoteNotificationEvent(string _deviceToken, string _error)
	{
	}

	#endregion

	#region Methods

	/// <summary>
	/// Builds a notification that fires fireAfterSec seconds after the current local time, with the
	/// given repeat interval. The message serves both as the body and as the iOS alert action, and
	/// the Android properties stay at their defaults.
	/// </summary>
	private CrossPlatformNotification CreateNotification(long fireAfterSec, eNotificationRepeatInterval repeatInterval, string message)
	{
		//add data you need as dictionary
		IDictionary _userInfo = new Dictionary<string, string>();
		_userInfo["data"] = "add what is required";

		//this is iOS only code
		CrossPlatformNotification.iOSSpecificProperties iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
		{
			iOSProperties.HasAction         = true;
			iOSProperties.AlertAction       = message;
		}

		//this is Android only code
		CrossPlatformNotification.AndroidSpecificProperties AndroidProperties = new CrossPlatformNotification.AndroidSpecificProperties();

		//create a new one
		return new CrossPlatformNotification()
		{
			AlertBody		= message,
			FireDate		= System.DateTime.Now.AddSeconds(fireAfterSec),
			RepeatInterval 	= repeatInterval,
			UserInfo		= _userInfo,
			iOSProperties 	= iOSProperties,
			AndroidProperties = AndroidProperties
		};
	}

	public void ScheduleDailyRewardNotification(int amount)
	{
        // 86400 seconds, one day after scheduling.
        int fireAfter = 24 * 60 * 60;
        string message;

        // A positive amount names the cash reward, zero announces a bike and any negative value
        // announces a character.
        if (amount > 0)
        {
            message = "Your Daily Reward is now available! Come and collect your $" + amount + "!";
        }
        else if(amount == 0){
            message = "Unlock you Brand New Bike!";
        }
        else{
            message = "Unlock you Brand New Character!";
        }

        CrossPlatformNotification notification = CreateNotification(fireAfter, eNotificationRepeatInterval.NONE, message);
		// Overwrites the stored ID, which UnscheduleDailyRewardNotification later cancels.
		PersistenceEngine.Instance.DailyRewardLocalNotificationID = NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	public void ScheduleOfflineEarningNotification()
	{
		// default at 36 hours
		int fireAfter = 36 * 60 * 60;

		// if it is now outside 3-7 pm, push it on to 3 pm the next day
		int finalFire = fireAfter;
		TimeSpan windowStart = new TimeSpan(15, 00, 0);
		TimeSpan windowEnd = new TimeSpan(19, 00, 0);
		TimeSpan now = DateTime.Now.TimeOfDay;
		// Outside 15:00 to 19:00, with both ends counting as inside, the target is the next day's
		// 15:00 even before 15:00 today. At 10:00 the delay is 29 hours, or 104400 seconds; inside
		// the window it stays at 36 hours.
		if (now < windowStart || now > windowEnd)
		{
			DateTime nextNotificationEvent = (DateTime.Today.AddDays(1)).AddHours(15);  // 3pm
			TimeSpan timeDiff = nextNotificationEvent - DateTime.Now;
			finalFire = (int)timeDiff.TotalSeconds;
		}

        // Integer division drops partial hours, then earnings round up: if CurrOfflines were 2.5
        // with 29 hours, 72.5 becomes 73.
        int hours = finalFire / 60 / 60;
		int earnings = (int)Math.Ceiling((double)UpgradeManager.Instance.CurrOfflines * hours);

        string message = "Your Earnings are now available! Come and collect your $ " + earnings + "!";

        CrossPlatformNotification notification = CreateNotification(finalFire, eNotificationRepeatInterval.NONE, message);
		PersistenceEngine.Instance.OfflineEarningsLocalNotificationID = NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	public void UnscheduleOfflineEarningNotification()
	{
		// Cancels by the stored ID, so it reaches only the most recently scheduled
		// offline-earnings notification.
		NPBinding.NotificationService.CancelLocalNotification(PersistenceEngine.Instance.OfflineEarningsLocalNotificationID);
	}
	public void UnscheduleDailyRewardNotification()
	{
		NPBinding.NotificationService.CancelLocalNotification(PersistenceEngine.Instance.DailyRewardLocalNotificationID);
	}

    #endregion

}
