/*
 * Shows an offline-earnings screen when at least one whole hour has passed since
 * PersistenceEngine.LastOnGame, paying the hours times UpgradeManager.CurrOfflines. Awake calls
 * ShouldEnable to work out the amount, and hides the screen if it returns false. The player can
 * claim the amount, close without claiming, or watch a rewarded ad to get double. On the ad path,
 * _calledForRV is set, IronSource's rewarded event turns it into _gotRewardFromAd, and the payout
 * happens when the ad closes. Each payout adds to the persisted currency, closes the screen, and
 * animates the title-screen balance from the old value to the new one.
 */
using System;
using TMPro;
using UnityEngine;

public class OfflineTimer : MenuController
{
    [SerializeField] private Material _spriteFlashMaterial;
    [SerializeField] private TextMeshProUGUI _diamondsLabel;
    [SerializeField] private TextMeshProUGUI _titleScreenDiamondsLabel;
    [SerializeField] private TextMeshProUGUI _earnings;
    [SerializeField] private GameObject _claimButton;
    [SerializeField] private GameObject _TwoXclaimButton;
    
    private GameObject _prefabPreview;
    private StoreItem _currentFifthDayPrize;
    /// <summary>
    /// Set only by ButtonRewardVideo, so rewarded events from ads opened by other screens are
    /// ignored here.
    /// </summary>
    private bool _calledForRV;
    private bool _gotRewardFromAd;
    private int _currentReward;
    
    public int amountOfHours;
    public int earned;
    
    public delegate void RewardEvent(int x);
    public static event RewardEvent OnRewardClaimed;

    protected override void Awake()
    {
        if (!ShouldEnable())
        {
            gameObject.SetActive(false);
        }
        
        base.Awake();
    }

    /// <summary>
    /// Turns the request flag into a pending reward; the payout waits for the close event, so it
    /// happens after the ad is dismissed.
    /// </summary>
    public void OnRewardReceived(IronSourcePlacement placement)
    {
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
        }
    }

    /// <summary>
    /// If the ad closed without granting a reward, nothing changes and the screen stays open.
    /// Otherwise it hides the 2x button, pays double and restarts the offline clock.
    /// </summary>
    public void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            _TwoXclaimButton.SetActive(false);
            ExecuteDoubleReward(false);
            PersistenceEngine.Instance.LastOnGame = DateTime.Now;
        }
    }
    
    private void FakeSplashScreenOpened()
    {
        if (_prefabPreview != null)
        {
            _prefabPreview.SetActive(false);
        }
    }

    private void FakeSplashScreenClosed()
    {
        if (_prefabPreview != null)
        {
            _prefabPreview.SetActive(true);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // These are static events, so OnDisable removes each subscription to stop callbacks
        // reaching a disabled screen.
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;
        FakeSplashScreenController.OnOpen += FakeSplashScreenOpened;
        FakeSplashScreenController.OnClose += FakeSplashScreenClosed;
    }
    
    private void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
        FakeSplashScreenController.OnOpen -= FakeSplashScreenOpened;
        FakeSplashScreenController.OnClose -= FakeSplashScreenClosed;
    }

    private void ExecuteReward(bool isDailyReward = true)
    {
        int currentCoin = PersistenceEngine.Instance.Currency;
        PersistenceEngine.Instance.Currency += earned;
        int newCoin = PersistenceEngine.Instance.Currency;
        
        // Disable runs this callback once the screen closes. currentCoin and newCoin are captured
        // first, so the label counts up from the balance before the reward.
        Disable(() =>
            {
                CanvasController.Instance.TransitionToTitleScreen();
                ScoreController.Instance.AnimateLabelCount(currentCoin, newCoin, _titleScreenDiamondsLabel, 0);
                CanvasController.Instance.CurrencyAnimation.Animate(0);
            });
    }

    private void ExecuteDoubleReward(bool isDailyReward = true)
    {
        int currentCoin = PersistenceEngine.Instance.Currency;
        PersistenceEngine.Instance.Currency += 2 * earned;
        int newCoin = PersistenceEngine.Instance.Currency;
        
        Disable(() =>
        {
            CanvasController.Instance.TransitionToTitleScreen();
            ScoreController.Instance.AnimateLabelCount(currentCoin, newCoin, _titleScreenDiamondsLabel, 0);
            CanvasController.Instance.CurrencyAnimation.Animate(0);
        });
    }

    DateTime TimeNow() => DateTime.Now;
    
    public void ButtonClaim()
    {
        ExecuteReward();
        // Resetting LastOnGame after paying starts the next offline period from now; ButtonClose
        // leaves it unchanged.
        PersistenceEngine.Instance.LastOnGame = DateTime.Now;
    }

    public void ButtonClose()
    {
        Disable(() => { CanvasController.Instance.TransitionToTitleScreen();});
    }

    public bool ShouldEnable()
    {
        DateTime openDate = DateTime.Now;
        DateTime switchDate = PersistenceEngine.Instance.LastOnGame;

        TimeSpan timeDifference = openDate - switchDate;
        // TotalHours is truncated: 3h40m gives 3 hours, and with CurrOfflines at 2 the screen
        // shows "$6". Under one hour it returns false and leaves earned unchanged.
        if ((int)timeDifference.TotalHours >= 1)
        {
            amountOfHours = (int)timeDifference.TotalHours;
            earned = amountOfHours * UpgradeManager.Instance.CurrOfflines;
            _earnings.text = "$" + earned;
            return true;
        }
        return false;
    }
    
    public void ButtonRewardVideo()
    {
        _calledForRV = true;
        IronSourceController.Instance.ShowDailyRewardRewardedAd();
    }
}
