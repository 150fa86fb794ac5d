/*
 * Activates the app with the Facebook SDK at startup and on each resume, initialising the SDK
 * first when needed. It logs custom app events for daily-reward claims and for interstitial and
 * rewarded-video views. View totals are read from PersistenceEngine when its event fires and are
 * reported only when they hit one of a fixed set of milestones.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookController : MonoBehaviour {

    /// <summary>
    /// Milestone totals. A view total is reported only when it exactly equals one of these values.
    /// </summary>
    int[] _reportInterstitialNumber = { 1, 3, 5, 10 };
    int[] _reportCompletedRVsNumber = { 1, 3, 5, 10 };
    
    
    private void Awake()
    {
        // If the SDK is already initialised it activates at once. Otherwise activation waits for
        // OnInitComplete.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FBInit();
        }
    }

    private void OnEnable()
    {
        PersistenceEngine.OnRewardedVideoView += OnRewardedVideoCompleted;
        PersistenceEngine.OnInterstitialView += OnInterstitialAdClosed;

        DailyRewardScreenController.OnRewardClaimed += OnDailyRewardClaimed;
    }

    private void OnDisable()
    {
        PersistenceEngine.OnRewardedVideoView -= OnRewardedVideoCompleted;
        PersistenceEngine.OnInterstitialView -= OnInterstitialAdClosed;

        DailyRewardScreenController.OnRewardClaimed -= OnDailyRewardClaimed;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FBInit();
            }
        }
    }

    /// <summary>
    /// Compares the stored total from PersistenceEngine with each milestone. With 3 views,
    /// "interstitial_view" is sent with number 3; with 4, nothing is sent. The break ensures at
    /// most one event per call.
    /// </summary>
    private void OnInterstitialAdClosed(int qty)
    {
        for (int i = 0; i < _reportInterstitialNumber.Length; i++)
        {
            if (_reportInterstitialNumber[i] == PersistenceEngine.Instance.InterstitialsViews)
            {
                LogCustomEvent("interstitial_view", PersistenceEngine.Instance.InterstitialsViews);

                if (Debug.isDebugBuild)
                {
                    Debug.Log("FACEBOOK CONTROLLER: Fired Event - interstitial_view" + PersistenceEngine.Instance.InterstitialsViews);
                }

                break;
            }
        }
    }

    private void OnRewardedVideoCompleted(int qty)
    {
        for (int i = 0; i < _reportCompletedRVsNumber.Length; i++)
        {
            if (_reportCompletedRVsNumber[i] == PersistenceEngine.Instance.RewardedVideosCompleted)
            {
                LogCustomEvent("rewarded_video_completed", PersistenceEngine.Instance.RewardedVideosCompleted);

                if (Debug.isDebugBuild)
                {
                    Debug.Log("FACEBOOK CONTROLLER: Fired Event - rewarded_video_completed" + PersistenceEngine.Instance.RewardedVideosCompleted);
                }

                break;
            }
        }
    }

    /// <summary>
    /// The reward position is sent on every claim, with no milestone filter.
    /// </summary>
    private void OnDailyRewardClaimed(int rewardPosition)
    {
        LogCustomEvent("Daily_Reward", rewardPosition);

        if (Debug.isDebugBuild)
        {
            Debug.Log("FACEBOOK CONTROLLER: Fired Event - Daily_Reward" + rewardPosition);
        }
    }

    private void FBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete()
    {
        FB.ActivateApp();
    }

    private void OnHideUnity(bool appFocus)
    {
    }

    /// <summary>
    /// Every custom event here has this shape, so its value is always found under the key "number".
    /// </summary>
    public void LogCustomEvent(string eventID, int number)
    {
        var parameters = new Dictionary<string, object>();
        parameters["number"] = number;

        FB.LogAppEvent(eventID, null, parameters);
    }
}
