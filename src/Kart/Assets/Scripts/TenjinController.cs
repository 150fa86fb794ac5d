/*
 * Reports installs and milestones to the Tenjin SDK. It connects at Start and again on each resume
 * from pause. It relays IAP purchases, daily reward claims and ad view counts that other
 * controllers publish as static events. Ad events go out only when PersistenceEngine's running
 * total equals one of the listed milestones.
 */
using UnityEngine;

public class TenjinController : MonoBehaviour
{
    [SerializeField]
    private string _apiKey;

    /// <summary>
    /// Milestone counts. Example: the third interstitial sends "interstitial_view3", while the
    /// fourth sends nothing.
    /// </summary>
    private int[] _reportInterstitialNumber = new int[] {1, 3, 5, 10};
    private int[] _reportCompletedRVsNumber = new int[] {1, 3, 5, 10};


    private void Start()
    {
        var instance = Tenjin.getInstance(_apiKey);
        instance.Connect();
    }

    private void OnEnable()
    {
        IAPController.OnIAPPurchase += IAPPurchase;
        PersistenceEngine.OnRewardedVideoView += OnRewardedVideoCompleted;
        PersistenceEngine.OnInterstitialView += OnInterstitialAdClosed;
        DailyRewardScreenController.OnRewardClaimed += OnDailyRewardClaimed;
    }

    private void OnDisable()
    {
        IAPController.OnIAPPurchase -= IAPPurchase;
        PersistenceEngine.OnRewardedVideoView -= OnRewardedVideoCompleted;
        PersistenceEngine.OnInterstitialView -= OnInterstitialAdClosed;
        DailyRewardScreenController.OnRewardClaimed -= OnDailyRewardClaimed;
    }

    /// <summary>
    /// Only resuming reconnects; pausing takes no action.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        else
        {
            var instance = Tenjin.getInstance(_apiKey);
            instance.Connect();
        }
    }

    /// <summary>
    /// Uses the persisted total rather than qty, so the milestone sent depends on
    /// InterstitialsViews holding the new count when this runs.
    /// </summary>
    private void OnInterstitialAdClosed(int qty)
    {
        for (int i = 0; i < _reportInterstitialNumber.Length; i++)
        {
            if (_reportInterstitialNumber[i] == PersistenceEngine.Instance.InterstitialsViews)
            {
                Event("interstitial_view" + PersistenceEngine.Instance.InterstitialsViews);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("TENJIN CONTROLLER: Fired Event - interstitial_view" +
                              PersistenceEngine.Instance.InterstitialsViews);
                }

                // Stops after the first match; the thresholds are distinct, so at most one event
                // is sent.
                break;
            }
        }
    }

    /// <summary>
    /// Same milestone filter as interstitials, applied to RewardedVideosCompleted, e.g. the fifth
    /// completed video sends "rewarded_video_completed5".
    /// </summary>
    private void OnRewardedVideoCompleted(int qty)
    {
        for (int i = 0; i < _reportCompletedRVsNumber.Length; i++)
        {
            if (_reportCompletedRVsNumber[i] == PersistenceEngine.Instance.RewardedVideosCompleted)
            {
                Event("rewarded_video_completed" + PersistenceEngine.Instance.RewardedVideosCompleted);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("TENJIN CONTROLLER: Fired Event - rewarded_video_completed" +
                              PersistenceEngine.Instance.RewardedVideosCompleted);
                }

                break;
            }
        }
    }

    private void OnDailyRewardClaimed(int rewardPosition)
    {
        Event("Daily_Reward" + rewardPosition);
        if (Debug.isDebugBuild)
        {
            Debug.Log("TENJIN CONTROLLER: Fired Event - Daily_Reward" + rewardPosition);
        }
    }

    /// <summary>
    /// Every purchase is reported with USD, quantity 1 and price 1.99, whatever the product id.
    /// </summary>
    private void IAPPurchase(string id)
    {
        var instance = Tenjin.getInstance(_apiKey);
        instance.Transaction(id, "USD", 1, 1.99, null, null, null);
    }

    /// <summary>
    /// An empty name sends nothing. The value is attached only when it is non-empty, and every
    /// caller here passes only a name.
    /// </summary>
    private void Event(string name = "", string value = "")
    {
        if (name == string.Empty)
        {
            return;
        }

        BaseTenjin tenjin = Tenjin.getInstance(_apiKey);

        if (value == string.Empty)
        {
            tenjin.SendEvent(name);
        }
        else
        {
            tenjin.SendEvent(name, value);
        }
    }
}
