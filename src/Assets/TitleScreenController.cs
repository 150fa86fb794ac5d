/*
 * Drives the title menu. It shows high score, currency, level and the reward-tier label, switches
 * between endless and levels mode from remote settings, and routes buttons to the store, the game,
 * IAP, Instagram, sharing, rewarded ads and the offerwall. The rewarded-ad flow runs across three
 * methods: ButtonPlus100RV sets _calledForRV, OnRewardReceived keeps the placement only when that
 * flag is set, and OnRewardedVideoClosed grants currency for the title placement. Ad and start
 * events are subscribed in OnEnable and removed in OnDisable. Most buttons also close the
 * expandable menu and report activity to IdleCheck.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class TitleScreenController : MenuController
{
    [SerializeField] private GameObject _levelsModeButton;
    [SerializeField] private GameObject _endlessModeButton;
    [SerializeField] private GameObject _levelsBox;

    [SerializeField] private TextMeshProUGUI _highscore;

    [SerializeField] private TextMeshProUGUI _currency;
    [SerializeField] private TextMeshProUGUI _levelDescription;

    [SerializeField] private TextMeshProUGUI _levelCompleteLabel;
    [SerializeField] private Image _highscoreIcon;
    [SerializeField] private HorizontalMovement _instructions;

    [SerializeField] private ExpandableMenu _expandableMenu;

    [SerializeField] private TextMeshProUGUI _scoreLabelT;

    [SerializeField] private TextMeshProUGUI _plusCoinsLabel;


    /// <summary>
    /// Cleared by SetupEndlessMode, by Start, and by SetupLevelsMode after one pop animation.
    /// </summary>
    public bool _shouldAutoPopLevelsBox;
    /// <summary>
    /// These three flags stay false until HandleRemoteSettingsUpdate fills them from remote
    /// settings.
    /// </summary>
    private bool _levelsModeEnabled;
    private bool _startWithLevelsMode;
    private bool _shouldDisplaySplashInterstitial;


    /// <summary>
    /// Set only when this screen requested a rewarded video, so rewards from other placements'
    /// requests are ignored here.
    /// </summary>
    private bool _calledForRV;
    private bool _gotRewardFromAd;
    private IronSourcePlacement _currentPlacement;
    /// <summary>
    /// Holds the last requested or credited amount. UpdateDiamondsCounter and UpdateDiamondCounter
    /// use it as the increase to animate from.
    /// </summary>
    private int _rewardAsked; 

    [SerializeField] private GameObject _fakeSplashScreen;
    [SerializeField] private GameObject _storeNoticeDot;

    public bool ShouldAutoPopLevelsBox { get => _shouldAutoPopLevelsBox; set => _shouldAutoPopLevelsBox = value; }

    private void Start()
    {
        _levelsModeEnabled = false;
        _startWithLevelsMode = false;
        _shouldDisplaySplashInterstitial = false;
        // The fake splash screen covers the menu until remote settings arrive.
        // HandleRemoteSettingsUpdate hides it unless StaticInterstitial is true.
        _fakeSplashScreen.SetActive(true);
        _shouldAutoPopLevelsBox = false;

        // Subscribed in Start rather than OnEnable, so the handler stays attached across disable
        // and enable cycles.
        RemoteSettings.Updated += HandleRemoteSettingsUpdate;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardReceived;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        _highscore.text = PersistenceEngine.Instance.HighScore.ToString();
        _currency.text = "$" + PersistenceEngine.Instance.Currency.ToString();

        UpgradeManager.Instance.CheckUpgradesInfo();
        UpgradeManager.Instance.UpdateStats();

        // The instructions animation is enabled after a 0.5 s delay.
        Invoke("AnimateInstructions", 0.5f);

        // Level is stored from zero and shown from one, so Level 0 displays "LVL: 1".
        _scoreLabelT.text = "LVL: " + (PersistenceEngine.Instance.Level + 1).ToString();


        // While the menu is enabled, a start request from the player controller acts like pressing
        // Start.
        PlayerController.OnRequestGameStart += ButtonStart;

        // mode setup
        if (!_levelsModeEnabled)
        {
            SetupEndlessMode();
        }
        else
        {
            if (GameController.Instance.Mode == GameMode.Endless)
            {
                SetupEndlessMode();
            }
            else
            {
                SetupLevelsMode();
            }
        }

        // This currency-only result is overridden by UpdateStoreButtonDotStatus below, which also
        // checks for unclaimed items.
        if (PersistenceEngine.Instance.Currency >= 1000)
        {
            _storeNoticeDot.SetActive(true);
        }
        else
        {
            _storeNoticeDot.SetActive(false);
        }


        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }


        UpdateStoreButtonDotStatus();

        // Reward tiers by Tricks: 150 or more gives 10000, 100 or more gives 5000, 50 or more
        // gives 2500, 20 or more gives 1000, and anything lower gives 100. For example, 75 tricks
        // shows "+$2500". The same table appears in Update, OnRewardedVideoClosed and
        // ButtonPlus100RV, and all four must stay in sync.
        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _plusCoinsLabel.text = "+$10000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _plusCoinsLabel.text = "+$5000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _plusCoinsLabel.text = "+$2500";
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _plusCoinsLabel.text = "+$1000";
        }
        else
        {
            _plusCoinsLabel.text = "+$100";
        }
    }

    void OnDisable()
    {
        PlayerController.OnRequestGameStart -= ButtonStart;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardReceived;
        IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;

    }

    // RV callback
    void OnRewardReceived(IronSourcePlacement placement)
    {
        // Clearing the flag lets one request produce at most one recorded reward.
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
            _currentPlacement = placement;
        }
    }

    void OnRewardedVideoClosed()
    {
        // Currency is granted when the ad closes, not when the reward event fires, and only for
        // the title placement. The amount comes from Tricks at close time using the tier table.
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            if (_currentPlacement.getPlacementName() == IronSourceController.Instance.RVPlacementPlus100Title)
            {
                if (PersistenceEngine.Instance.Tricks >= 150)
                {
                    PersistenceEngine.Instance.Currency += (10000);
                }
                else if (PersistenceEngine.Instance.Tricks >= 100)
                {
                    PersistenceEngine.Instance.Currency += (5000);
                }
                else if (PersistenceEngine.Instance.Tricks >= 50)
                {
                    PersistenceEngine.Instance.Currency += (2500);
                }
                else if (PersistenceEngine.Instance.Tricks >= 20)
                {
                    PersistenceEngine.Instance.Currency += (1000);
                }
                else
                {
                    PersistenceEngine.Instance.Currency += (100);
                }
                _currency.text = "$" + PersistenceEngine.Instance.Currency + "";
            }
        }
    }




    private void HandleRemoteSettingsUpdate()
    {
        // Each remote flag defaults to false when the key is absent.
        _levelsModeEnabled = RemoteSettings.GetBool("LevelsMode", false);
        _startWithLevelsMode = RemoteSettings.GetBool("StartWithLevelsMode", false);
        _shouldDisplaySplashInterstitial = RemoteSettings.GetBool("StaticInterstitial", false);

        // mode setup
        if (!_levelsModeEnabled)
        {
            SetupEndlessMode();
        }
        else
        {
            // While the splash is still up, this counts as the first launch, so
            // StartWithLevelsMode picks the mode. Afterwards the mode already in GameController is
            // kept.
            if (_fakeSplashScreen.activeSelf)
            {
                if (_startWithLevelsMode)
                {
                    SetupLevelsMode();
                }
                else
                {
                    SetupEndlessMode();
                }
            }
            else
            {
                if (GameController.Instance.Mode == GameMode.Endless)
                {
                    SetupEndlessMode();
                }
                else
                {
                    SetupLevelsMode();
                }
            }
        }

        if (!_shouldDisplaySplashInterstitial)
        {
            _fakeSplashScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the levels box and the button to switch back to endless. When requested, it pops the
    /// box once to 0.7 scale, sets GameController to Levels and fills the level description.
    /// </summary>
    private void SetupLevelsMode()
    {
        _levelsModeButton.SetActive(false);
        _endlessModeButton.SetActive(true);
        _levelsBox.SetActive(true);
        if (_shouldAutoPopLevelsBox)
        {
            _shouldAutoPopLevelsBox = false;
            _levelsBox.transform.DOScale(Vector3.one * 0.7f, 0.2f).SetEase(Ease.OutBack);
            _levelCompleteLabel.gameObject.transform.localScale = Vector3.zero;
        }
        GameController.Instance.Mode = GameMode.Levels;
        _levelDescription.text = LevelController.Instance.CurrentLevelDescription;
    }

    /// <summary>
    /// Mirrors SetupLevelsMode but leaves GameController.Mode unchanged; ButtonEndlessMode sets it.
    /// </summary>
    private void SetupEndlessMode()
    {
        _levelsModeButton.SetActive(true);
        _endlessModeButton.SetActive(false);
        _levelsBox.SetActive(false);
        _shouldAutoPopLevelsBox = false;
        _levelCompleteLabel.gameObject.SetActive(false);
    }

    private void AnimateInstructions()
    {
        _instructions.enabled = true;
    }

    private void UpdateCurrency()
    {
        _currency.text = "$" + PersistenceEngine.Instance.Currency;
        UpdateStoreButtonDotStatus();
    }

    /// <summary>
    /// The store dot shows at 1000 currency or more, or when an unlocked item is still unclaimed.
    /// </summary>
    private void UpdateStoreButtonDotStatus()
    {
        if (PersistenceEngine.Instance.Currency >= 1000 || PersistenceEngine.Instance.IsItemUnlockedButNotClaimed())
        {
            _storeNoticeDot.SetActive(true);
        }
        else
        {
            _storeNoticeDot.SetActive(false);
        }
    }

    /// <summary>
    /// Polls every frame: it refreshes the tier label and picks up UpgradeManager's currencyChange
    /// flag, clearing it after updating the label.
    /// </summary>
    private void Update()
    {
        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _plusCoinsLabel.text = "+$10000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _plusCoinsLabel.text = "+$5000";
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _plusCoinsLabel.text = "+$2500";
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _plusCoinsLabel.text = "+$1000";
        }
        else
        {
            _plusCoinsLabel.text = "+$100";
        }

        if (UpgradeManager.Instance.currencyChange)
        {
            _currency.text = "$" + PersistenceEngine.Instance.Currency + "";
            UpgradeManager.Instance.currencyChange = false;
        }
    }

    void UpdateDiamondsCounter(int x)
    {
        float delay = 0.5f;
        // Animates from the value before the reward to the current value. For example, 3500
        // currency with 2500 asked counts up from 1000 to 3500.
        int prevCurrVal = PersistenceEngine.Instance.Currency - this._rewardAsked;

        int currentCurrencyVal = PersistenceEngine.Instance.Currency;
        ScoreController.Instance.AnimateLabelCount(prevCurrVal, currentCurrencyVal, _currency, delay);
        CanvasController.Instance.CurrencyAnimation.Animate(delay);
        if (PersistenceEngine.Instance.Currency >= 1000)
        {
            _storeNoticeDot.SetActive(true);
        }
        else
        {
            _storeNoticeDot.SetActive(false);
        }
    }


    void FinishedSharing(eShareResult _result)
    {
        // Share results are logged only in development builds.
        if (Debug.isDebugBuild)
            Debug.Log("Finished sharing");

        if (Debug.isDebugBuild)
            Debug.Log("Share Result = " + _result);
    }

    /// <summary>
    /// Plays the level-complete banner. The label scales in over 0.15 s, then triggers the outward
    /// text effect, holds 1 s, slides to x -600 in 0.3 s, and then the levels box grows back to
    /// 0.7. On completion the label's position and zero scale are restored so the banner can
    /// replay.
    /// </summary>
    public void SetupLevelComplete()
    {
        GameObject labelGO = _levelCompleteLabel.gameObject;
        RectTransform labelRT = labelGO.GetComponent<RectTransform>();
        Vector3 originalPos = labelRT.anchoredPosition;
        labelRT.localScale = Vector3.zero;
        labelGO.SetActive(true);
        _levelsBox.transform.localScale = Vector3.zero;

        Sequence s = DOTween.Sequence();

        s.Append(labelRT.DOScale(Vector3.one, 0.15f).OnComplete(() =>
        {
            labelGO.transform.GetChild(0).GetComponent<OutwardTextEffect>().Animate(_levelCompleteLabel.text);
        }));
        s.AppendInterval(1f);

        s.Append(labelRT.DOAnchorPosX(-600f, 0.3f));
        s.Append(_levelsBox.transform.DOScale(Vector3.one * 0.7f, 0.15f));

        s.OnComplete(() =>
        {
            labelRT.anchoredPosition = originalPos;
            labelRT.localScale = Vector3.zero;
        });
    }


    public void ButtonStore()
    {
        _levelsBox.transform.DOScale(Vector3.zero, 0.2f);
        // Disable comes from MenuController; the store transition runs in its completion callback.
        Disable(() =>
        {
            CanvasController.Instance.TransitionToStoreScreen();
        });

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

    public void ButtonStart()
    {
        Disable(() =>
        {
            CanvasController.Instance.TransitionToGame2();
        });
        _highscoreIcon.transform.localScale = Vector3.zero;
        _highscore.transform.localScale = Vector3.zero;
        _levelsBox.transform.DOScale(Vector3.zero, 0.2f);
        // Resets the race challenge before gameplay begins.
        Challenges.Instance.RaceReset();
        Sequence popOut = PopOutUI(0f);
        // Deactivating the object once the pop-out finishes triggers OnDisable, which removes the
        // event subscriptions.
        popOut.OnComplete(delegate () { gameObject.SetActive(false); });


        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

    public void ButtonEndlessMode()
    {
        SetupEndlessMode();
        // The mode is set here because SetupEndlessMode does not set it; SetupLevelsMode sets its
        // own.
        GameController.Instance.Mode = GameMode.Endless;

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

	public void ButtonLevelsMode()
	{
		SetupLevelsMode();

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

	public void ButtonRemoveAds()
	{
        AdsController.Instance.OverrideFocusInterstitial = true;
        // The product is looked up by the "tricksremoveads" ID before the purchase.
        IAPController.Instance.BuyItem(IAPController.Instance.GetProduct("tricksremoveads"));

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

	public void ButtonInstagram()
	{
        AdsController.Instance.OverrideFocusInterstitial = true;
        SocialAccountsController.Instance.OpenInstagram(string.Empty);

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

	public void ButtonPlus100RV()
	{
        if (PersistenceEngine.Instance.Tricks >= 150)
        {
            _rewardAsked = 10000;
        }
        else if (PersistenceEngine.Instance.Tricks >= 100)
        {
            _rewardAsked = 5000;
        }
        else if (PersistenceEngine.Instance.Tricks >= 50)
        {
            _rewardAsked = 2500;
        }
        else if (PersistenceEngine.Instance.Tricks >= 20)
        {
            _rewardAsked = 1000;
        }
        else
        {
            _rewardAsked = 100;
        }
        // When no video is available, _calledForRV stays false and no reward can be granted.
        // _rewardAsked is still updated.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            _calledForRV = true;
            IronSourceController.Instance.ShowTitlePlus100RewardedAd();
        }

        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
    }

	public void ButtonShare()
	{
		ShareSheet shareSheet = new ShareSheet();

		// Uses the raw zero-based Level, unlike the title label. For example, score 120 at Level 4
		// gives "120 in #Tricks. My Level is 4".
		shareSheet.Text = ScoreController.Instance.CurrentScore.ToString() + " in #Tricks. My Level is " + PersistenceEngine.Instance.Level.ToString(); 

		shareSheet.AttachScreenShot();

		// Anchors the share popover at the last touch position before the share sheet opens.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView(shareSheet, FinishedSharing);
        if (_expandableMenu.Opened)
        {
            _expandableMenu.OnButtonPress();
        }

        IdleCheck.ReportAction();
	}

    void OfferwallAdCreditedEvent(Dictionary<string, object> dict) {
        // The credits value is expected to be a string. A failed parse sets _rewardAsked to 0 so
        // nothing is added, while a missing key or a non-string value throws. The currency label
        // is not refreshed here.
        int.TryParse((string)dict["credits"], out _rewardAsked);
        PersistenceEngine.Instance.Currency += _rewardAsked;
    }

    void UpdateDiamondCounter(int currency)
    {
        int prevValue;
        // Reads the shown amount back from the label after the '$'. For example, "$500" with 1500
        // currency animates the count; a smaller or equal value just rewrites the text.
        int.TryParse(_currency.text.TrimStart('$'), out prevValue);
        if (currency > prevValue)
        {
            float delay = 0.5f;
            int prevCurrVal = PersistenceEngine.Instance.Currency - this._rewardAsked;

            int currentCurrencyVal = PersistenceEngine.Instance.Currency;
            ScoreController.Instance.AnimateLabelCount(prevCurrVal, currentCurrencyVal, _currency, delay);
            CanvasController.Instance.CurrencyAnimation.Animate(delay);
        }
        else
        {
            _currency.text = "$" + currency; ;
        }
    }

    public void reward10000Coins()
    {

        // Adds the currency without refreshing the label or the store dot.
        PersistenceEngine.Instance.Currency += 10000;
    }

    public void ButtonOfferwall()
    {
        IdleCheck.ReportAction();
        // IdleCheck is notified before the offerwall opens.
        IronSourceController.Instance.ShowOfferwall();
    }
}
