/*
 * End-of-race reward screen that pays the trick coins in RotationManager.NewCoinsTotal, either as
 * they are or doubled after a rewarded ad. Each payout records crash, score and prize progress in
 * Challenges, adds to the persisted currency, raises OnRaceEnd, then closes into the title screen.
 * On the ad path, ButtonRewardVideo sets _calledForRV, the rewarded event turns it into
 * _gotRewardFromAd, and the close event pays.
 */
using TMPro;
using UnityEngine;

public class RaceCrashScreenController : MenuController
{
    private bool _calledForRV;
    private bool _gotRewardFromAd;
    private int _currentReward;

    [SerializeField] private TextMeshProUGUI _rewardLabel;
    [SerializeField] private TextMeshProUGUI _rewardLabelAmount;
    [SerializeField] private TextMeshProUGUI _rewardLabelAmount1;

    int currentPos; 
    public int amountOfHours;
    public int earned;
    
    public delegate void RewardEvent(int x);
    public static event RewardEvent OnRewardClaimed;
    
    public delegate void GameEvent();
    public static event GameEvent OnRaceEnd;
    
    /// <summary>
    /// Ignored unless this screen asked for the ad, since other screens show rewarded ads through
    /// the same call.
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
    /// If the ad closed without granting a reward, nothing is paid and the screen stays open for
    /// ButtonClaim.
    /// </summary>
    public void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            ExecuteDoubleReward();
        }
        
    }

    /// <summary>
    /// The labels are filled from NewCoinsTotal each time the screen is enabled, so it must already
    /// hold the race's final total. For example, 15 shows $15, $30 for the doubled option, and
    /// Collect $15.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;
        
        _rewardLabel.text = "$" + RotationManager.Instance.NewCoinsTotal + string.Empty;
        
        _rewardLabelAmount.text = "DOuBLE $" + (RotationManager.Instance.NewCoinsTotal * 2) + string.Empty;
        
        _rewardLabelAmount1.text = "Collect $" + (RotationManager.Instance.NewCoinsTotal);

    }
    
    private void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
    }

    private void ExecuteReward(bool isDailyReward = true)
    {
        Challenges.Instance.addCrash();
        Challenges.Instance.addScore();
        Challenges.Instance.unlockedPrizesCheck();
        
        int currentCoin = PersistenceEngine.Instance.Currency;
        
        
        PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal;
        int newCoin = PersistenceEngine.Instance.Currency;


        // OnRaceEnd is raised only after the currency has been updated, and only when it has
        // subscribers.
        if (OnRaceEnd != null)
        {
            OnRaceEnd();
        }
        
        Disable(() =>
        {
           
            CanvasController.Instance.TransitionToTitleScreen();
            CanvasController.Instance.CurrencyAnimation.Animate(0);
        });
    }
    
    private void ExecuteDoubleReward(bool isDailyReward = true)
    {
        Challenges.Instance.addCrash();
        Challenges.Instance.addScore();
        Challenges.Instance.unlockedPrizesCheck();
        var currentCoin = PersistenceEngine.Instance.Currency;
        
        PersistenceEngine.Instance.Currency += RotationManager.Instance.NewCoinsTotal * 2;
        int newCoin = PersistenceEngine.Instance.Currency;

        if (OnRaceEnd != null)
        {
            OnRaceEnd();
        }

        Disable(() =>
        {
            CanvasController.Instance.TransitionToTitleScreen();
            CanvasController.Instance.CurrencyAnimation.Animate(0);
        });
    }
    
    public void ButtonClaim()
    {
        ExecuteReward();
    }
    
    public void ButtonRewardVideo()
    {
        _calledForRV = true;
        IronSourceController.Instance.ShowDailyRewardRewardedAd();
    }
}
