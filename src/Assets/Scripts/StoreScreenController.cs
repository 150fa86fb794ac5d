/*
 * Shop screen that shows the player's currency and grants coins from a rewarded video or an
 * offerwall. The video reward is tiered by the stored trick count and fixed when the button is
 * pressed. It is added only after this screen requested the ad, the reward event arrived and the
 * ad closed with the shop placement. Currency changes from anywhere update the label, and
 * increases are animated.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class StoreScreenController : MenuController
{
	[SerializeField] TextMeshProUGUI _currencyLabel;
    [SerializeField] TextMeshProUGUI _videoText;
    [SerializeField] GameObject _shopHeader;

    bool _calledForRV;
    bool _gotRewardFromAd;
    IronSourcePlacement _currentPlacement;
    /// <summary>
    /// The last reward amount, set by the video button or by offerwall credits. It is used both to
    /// pay and as the starting offset of the count-up animation.
    /// </summary>
    int _rewardAsked;

    protected override void OnEnable()
    {
        // The header is shown before the base pop-in runs and hidden again in OnDisable.
        _shopHeader.SetActive(true);

        base.OnEnable();

        PersistenceEngine.OnCurrencyChange += UpdateDiamondCounter;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;

        _currencyLabel.text = "$"+PersistenceEngine.Instance.Currency.ToString();
        StoreController.Instance.UpdateStore();

        // Reward tiers by tricks: 150+ gives 10000, 100+ gives 5000, 50+ gives 2500, 20+ gives
        // 1000, and anything lower gives 100. For example, 75 tricks shows +$2500.
        // UpdateDiamondCounter and ButtonPlus100RV repeat this ladder.
        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _videoText.text = "+$10000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _videoText.text = "+$5000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _videoText.text = "+$2500";
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _videoText.text = "+$1000";
        }
        else
        {
            _videoText.text = "+$100";
        }
    }

    private void OnDisable()
    {
        PersistenceEngine.OnCurrencyChange -= UpdateDiamondCounter;

        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
        IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;

        _shopHeader.SetActive(false);
    }

    void OnRewardReceived(IronSourcePlacement placement)
    {
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
            // The placement is kept so the close handler can check which ad produced the reward.
            _currentPlacement = placement;
        }
    }

    void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            // Only the shop placement pays. A reward from another placement still clears the flag
            // but adds nothing.
            if (_currentPlacement.getPlacementName() == IronSourceController.Instance.RVPlacementPlus100Shop)
            {
                PersistenceEngine.Instance.Currency += _rewardAsked;
                _currencyLabel.text = "$" + PersistenceEngine.Instance.Currency.ToString() + "";
            }
        }
    }

    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        // The credits value is cast to string and parsed. A failed parse leaves _rewardAsked at 0,
        // so nothing is added, while a missing key or a non-string value throws.
        int.TryParse((string)dict["credits"], out _rewardAsked);
        PersistenceEngine.Instance.Currency += _rewardAsked;
    }

    private void UpdateDiamondCounter(int currency)
    {
        // Animate if from store and not load
        int prevValue;
        // The previous value is read back from the label by stripping the leading '$', and an
        // unparsable label counts as 0.
        int.TryParse((_currencyLabel.text ?? string.Empty).TrimStart('$'), out prevValue);

        if (currency > prevValue)
        {
            float time = 0.5f;
            // The count-up starts at Currency minus _rewardAsked rather than at the label value;
            // for example, 600 after a 100 reward counts up from 500 to 600 over 0.5 s.
            int from = PersistenceEngine.Instance.Currency - _rewardAsked;
            int to = PersistenceEngine.Instance.Currency;
            ScoreController.Instance.AnimateLabelCount(from, to, _currencyLabel, time);
            CanvasController.Instance.CurrencyAnimation.Animate(time);
        }
        else
            _currencyLabel.text = "$" + currency.ToString();

        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _videoText.text = "+$10000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _videoText.text = "+$5000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _videoText.text = "+$2500";
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _videoText.text = "+$1000";
        }
        else
        {
            _videoText.text = "+$100";
        }
    }

    #region Buttons
    /// <summary>
    /// 'Close' button
    /// </summary>
    public void ButtonBack()
	{
        IdleCheck.ReportAction();
        // Set before the pop-out, so the title screen sees it when the transition runs.
        CanvasController.Instance.TitleScreen.ShouldAutoPopLevelsBox = true;

        Disable(()=>{
			CanvasController.Instance.TransitionToTitleScreen();
		});
	}

    /// <summary>
    /// 'RV' button
    /// </summary>
    public void ButtonPlus100RV()
    {
        IdleCheck.ReportAction();

        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _videoText.text = "+$10000";
            // The amount is fixed at press time from the current trick count, and it is what
            // OnRewardedVideoClosed adds later.
            _rewardAsked = 10000;
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _videoText.text = "+$5000";
            _rewardAsked = 5000;
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _videoText.text = "+$2500";
            _rewardAsked = 2500;
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _videoText.text = "+$1000";
            _rewardAsked = 1000;
        }
        else
        {
            _videoText.text = "+$100";
            _rewardAsked = 100;
        }

        // With no video available, the flag stays unset and the no-video window opens instead, so
        // no reward can be paid.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            _calledForRV = true;
            IronSourceController.Instance.ShowShopPlus100RewardedAd();
        }
        else
        {
            CanvasController.Instance.ShowNoRVWindow();
        }
    }

    public void ButtonOfferwall()
    {
        IdleCheck.ReportAction();

        IronSourceController.Instance.ShowOfferwall();
    }
	#endregion
}
