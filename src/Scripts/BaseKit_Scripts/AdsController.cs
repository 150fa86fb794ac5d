/*
 * Decides when to show interstitial ads. The end of a race can trigger a death interstitial,
 * resuming the app can trigger a lost-focus interstitial, and an idle poll in Update can trigger
 * an idle interstitial. Ad SDK and purchase events set two flags: one suppresses the next focus
 * ad, and one marks a purchase in progress. The same events also toggle IdleCheck so idle ads are
 * not requested while another ad or offerwall is open. _lastAdDate is reset whenever an
 * interstitial closes and is read at race end to keep ads spaced apart.
 */
using System;
using UnityEngine;

public class AdsController : MonoSingleton<AdsController>
{
    /// <summary>
    /// Makes GameOver skip the first race end after launch. GameOver clears it, and nothing in this
    /// class sets it back.
    /// </summary>
    private bool _firstGameSinceLaunch = true;

    private DateTime _lastAdDate;

    private int _minSecondsBetweenAds;
    private int _deathsUntilAd;
    private int _adCountdown;

    private bool _runningIAP;
    /// <summary>
    /// Set when an ad or a purchase takes focus from the app, so the resume that follows does not
    /// itself trigger a focus interstitial.
    /// </summary>
    private bool _overrideFocusInterstitial;

    #region Public Methods

    public bool OverrideFocusInterstitial
	{
		get
		{
			return _overrideFocusInterstitial;
		}
		set
		{
			_overrideFocusInterstitial = value;
		}
	}

    #endregion

    #region Unity Methods

    protected override void Awake()
	{
        base.Awake();

        SetupAdsConditions();

        // Seeds the spacing timer at startup, so the first eligible death ad is measured against
        // launch time.
        _lastAdDate = DateTime.Now;
	}

    private void OnEnable()
	{
		// Both the crash screen and the normal finish screen route into GameOver, so a death ad is
		// considered at either kind of race end.
		RaceCrashScreenController.OnRaceEnd += GameOver;
        RaceEndScreenController.OnRaceEnd += GameOver;

        IAPController.OnIAPPurchase += NoAdsPurchase;

        IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialClosed;

        // Each SDK event that opens a full-screen ad or offerwall marks the coming resume as
        // caused by that ad rather than by the user leaving the app.
        IronSourceEvents.onBannerAdScreenPresentedEvent += OverrideFocusAd;
        IronSourceEvents.onOfferwallOpenedEvent += OverrideFocusAd;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += OverrideFocusAd;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OverrideFocusAd;

        IAPController.OnIAPRequest += StartIAP;
        IAPController.OnIAPRequestEnd += EndIAP;

        // Each open/close pair switches IdleCheck off and back on, so Update doesn't request an
        // idle interstitial over another ad. An open with no matching close leaves idle checks
        // off.
        IronSourceEvents.onBannerAdScreenPresentedEvent += DisableIdleCheck;
        IronSourceEvents.onBannerAdScreenDismissedEvent += EnableIdleCheck;

        IronSourceEvents.onOfferwallOpenedEvent += DisableIdleCheck;
        IronSourceEvents.onOfferwallClosedEvent += EnableIdleCheck;

        IronSourceEvents.onInterstitialAdShowSucceededEvent += DisableIdleCheck;
        IronSourceEvents.onInterstitialAdClosedEvent += EnableIdleCheck;

        IronSourceEvents.onRewardedVideoAdOpenedEvent += DisableIdleCheck;
        IronSourceEvents.onRewardedVideoAdClosedEvent += EnableIdleCheck;
    }

    /// <summary>
    /// Removes every handler added in OnEnable. The two lists must stay in step, or a disabled
    /// object keeps receiving events.
    /// </summary>
    private void OnDisable()
	{
		RaceCrashScreenController.OnRaceEnd -= GameOver;
        RaceEndScreenController.OnRaceEnd -= GameOver;

        IAPController.OnIAPPurchase -= NoAdsPurchase;

        IronSourceEvents.onInterstitialAdClosedEvent -= OnInterstitialClosed;

        IronSourceEvents.onBannerAdScreenPresentedEvent -= OverrideFocusAd;
        IronSourceEvents.onOfferwallOpenedEvent -= OverrideFocusAd;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= OverrideFocusAd;
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= OverrideFocusAd;

        IAPController.OnIAPRequest -= StartIAP;
        IAPController.OnIAPRequestEnd -= EndIAP;

        IronSourceEvents.onBannerAdScreenPresentedEvent -= DisableIdleCheck;
        IronSourceEvents.onBannerAdScreenDismissedEvent -= EnableIdleCheck;

        IronSourceEvents.onOfferwallOpenedEvent -= DisableIdleCheck;
        IronSourceEvents.onOfferwallClosedEvent -= EnableIdleCheck;

        IronSourceEvents.onInterstitialAdShowSucceededEvent -= DisableIdleCheck;
        IronSourceEvents.onInterstitialAdClosedEvent -= EnableIdleCheck;

        IronSourceEvents.onRewardedVideoAdOpenedEvent -= DisableIdleCheck;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= EnableIdleCheck;
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Forwards the pause state to the ad SDK before deciding anything on resume.
        IronSource.Agent.onApplicationPause(isPaused);

        if (!isPaused)
        {
            // On resume, a focus ad is shown only if no ad or purchase caused the pause and no
            // race is running. Otherwise the override is consumed here, except during a purchase,
            // where EndIAP clears it instead.
            if (!_overrideFocusInterstitial && !GameController.Instance.Playing)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("SLOPEY ADS: Trying to show a Lost Focus Interstitial.");
                }

                IronSourceController.Instance.ShowFocusInterstitial();
            }
            else if (!_runningIAP)
            {
                _overrideFocusInterstitial = false;
            }
        }
    }

    private void Update()
    {
        if (!IdleCheck.Enabled)
        {
            return;
        }

        if (IdleCheck.IsIdle)
        {
            IdleCheck.ReportAction();

            if (Debug.isDebugBuild)
            {
                Debug.Log("SLOPEY ADS: Trying to show an Idle Interstitial.");
            }

            IronSourceController.Instance.ShowIdleInterstitial();
        }
    }

    #endregion

    #region Private Methods

    private void EnableIdleCheck()
    {
        IdleCheck.Enabled = true;
    }

    private void DisableIdleCheck()
    {
        IdleCheck.Enabled = false;
    }

    private void OverrideFocusAd()
    {
        _overrideFocusInterstitial = true;
    }

    /// <summary>
    /// Restarts the spacing window that GameOver measures against.
    /// </summary>
    private void OnInterstitialClosed()
    {
        _lastAdDate = DateTime.Now;
    }

    /// <summary>
    /// A purchase dialog takes focus from the app. Setting both flags stops the resume from showing
    /// a focus ad and stops OnApplicationPause from clearing the override mid-purchase.
    /// </summary>
    private void StartIAP(string id)
    {
        _runningIAP = true;
        _overrideFocusInterstitial = true;
    }

    private void EndIAP(string id)
    {
        _runningIAP = false;
        _overrideFocusInterstitial = false;
    }

    /// <summary>
    /// The checks run in this order. With ads off in settings it returns at once, and the
    /// first-game flag stays set. Otherwise the first race end after launch is skipped. After that,
    /// an ad is shown only once enough seconds have passed since the last close. Example: with a
    /// 60-second minimum and the last ad closed 45 s ago, nothing is shown; at 61 s,
    /// ShowDeathInterstitial is called.
    /// </summary>
    private void GameOver()
    {
        if (!SettingsController.Instance.Ads)
        {
            return;
        }

        if (_firstGameSinceLaunch)
        {
            _firstGameSinceLaunch = false;
            return;
        }

        double timeElapsedSinceLastAd = (DateTime.Now - _lastAdDate).TotalSeconds;

        if (timeElapsedSinceLastAd >= _minSecondsBetweenAds)
        {
            IronSourceController.Instance.ShowDeathInterstitial();
        }
    }

    private void SetupAdsConditions()
    {
        // Alternates between 3 and 2. From the default 0 it becomes 3, and a second call would
        // give 2. _adCountdown starts from the same value.
        _deathsUntilAd = _deathsUntilAd == 3 ? 2 : 3;
        _adCountdown = _deathsUntilAd;
    }
	
	/// <summary>
	/// Any completed purchase hides the banner, whatever its product id.
	/// </summary>
	private void NoAdsPurchase(string id)
	{
		IronSourceController.Instance.HideBanner();
	}

    #endregion
}
