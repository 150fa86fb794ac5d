/*
 * Wraps the IronSource ad SDK for the game. Awake reads a remote flag that decides whether an
 * interstitial is shown at launch behind a fake splash screen, tags the user segment with days
 * since install, initialises four ad units, loads a banner when ads are enabled and requests the
 * first interstitial. OnEnable and OnDisable attach and detach the SDK event handlers, and the
 * open/close handlers freeze and unfreeze the game through PauseApp and ResumeApp. The splash flag
 * is shared state: InterstitialAdReadyEvent auto-shows the init placement while it is set, and the
 * load-failed, show-failed and show-succeeded handlers clear it and hide the fake splash. Public
 * Show methods map game situations to configured placement names and return false when no ad was
 * requested.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class IronSourceController : MonoSingleton<IronSourceController>
{

	/// <summary>
	/// Screen cover shown while the launch interstitial is pending; Awake turns it on only when the
	/// remote flag is set, and it is turned off whenever the splash flag is cleared.
	/// </summary>
	[SerializeField]
	private GameObject _fakeSplashScreen;
	/// <summary>
	/// While true, the next ready interstitial is shown at once under the init placement; it is
	/// cleared once that attempt fails to load, fails to show or shows.
	/// </summary>
	private bool _shouldDisplaySplashInterstitial = false;
	
    /// <summary>
    /// Placement names are set in the inspector and default to empty strings.
    /// </summary>
    [SerializeField]
    string _iOSAppKey = string.Empty;
    [SerializeField]
    string _androidAppKey = string.Empty;
    [SerializeField]
    string _rvPlacementContinue = string.Empty;
    [SerializeField]
    string _rvDoubleUp = string.Empty;
    [SerializeField]
    string _rvPlacementOpenChest = string.Empty;
    [SerializeField]
    string _rvPlacementDailyReward = string.Empty;
    [SerializeField]
    string _rvPlacementShopItemUnlock = string.Empty;
    [SerializeField]
    string _rvPlacementPlus100Shop = string.Empty;
    [SerializeField]
    string _rvPlacementPlus100Title = string.Empty;
    [SerializeField]
    string _interstitialPlacementDeath = string.Empty;
	[SerializeField]
	string _interstitialPlacementDeathLevelsMode = string.Empty;
    [SerializeField]
    string _interstitialPlacementInit = string.Empty;
    [SerializeField]
    string _interstitialPlacementFocus = string.Empty;
    [SerializeField]
    string _interstitialPlacementIdle = string.Empty;
    [SerializeField]
    string _bannerPlacementName = string.Empty;
    [SerializeField]
    string _offerwallPlacementName = string.Empty;

    public string RVPlacementPlus100Title { get { return _rvPlacementPlus100Title; } }
    public string RVPlacementPlus100Shop { get { return _rvPlacementPlus100Shop; } }
	public string RVPlacementDailyReward { get { return _rvPlacementDailyReward; } }
    public string RVPlacementShopItemUnlock { get { return _rvPlacementShopItemUnlock; } }
    public string RVPlacementContinue { get { return _rvPlacementContinue; } }
    public string RVPlacementDoubleUp { get { return _rvDoubleUp; } }

	/// <summary>
	/// Setting this after Awake only changes whether the next InterstitialAdReadyEvent auto-shows
	/// an ad; it does not toggle the fake splash.
	/// </summary>
	public bool ShouldDisplaySplashInterstitial { get { return _shouldDisplaySplashInterstitial; } set { _shouldDisplaySplashInterstitial = value; } }
	
    /// <summary>
    /// The initial true is only cached here; setConsent reaches the SDK only when the setter runs.
    /// </summary>
    private bool _targetedAds = true;
    public bool TargetedAds { 
        get { return _targetedAds; } 
        set { 
            _targetedAds = value;
            IronSource.Agent.setConsent(value);
        } 
    }

    protected override void Awake()
    {
		base.Awake();

        string appKey = string.Empty;

        // appKey is taken from the Android key regardless of platform.
        appKey = _androidAppKey;

		// The remote flag defaults to false when the key is absent, so the fake splash stays
		// hidden unless remote settings turn it on.
		_shouldDisplaySplashInterstitial = RemoteSettings.GetBool("StaticInterstitial", false);
		if(_shouldDisplaySplashInterstitial)
		{
			_fakeSplashScreen.SetActive(true);
		}else{
			_fakeSplashScreen.SetActive(false);
		}
		
		IronSourceSegment segment = new IronSourceSegment();
		Dictionary<string, string> customs = new Dictionary<string, string>();
        int dayRetained = 0;

        // A default InstallDate means none was stored, so this launch records now and dayRetained
        // stays 0; on later launches the elapsed days are truncated, e.g. 3.9 days since install
        // gives 3.
        if(PersistenceEngine.Instance.InstallDate == default(System.DateTime))
        {
            PersistenceEngine.Instance.InstallDate = System.DateTime.Now;
        }else{
           dayRetained = (int)(System.DateTime.Now - PersistenceEngine.Instance.InstallDate).TotalDays;
        }

        // Stored as a string under this custom segment key, e.g. "3"; the segment is set before
        // init so it applies from the start.
        customs.Add("Day3Retained", dayRetained.ToString());

		segment.customs = customs;
		IronSource.Agent.setSegment(segment);

        // Configured before the init calls so the setting is in place when the ad units start.
        IronSourceConfig.Instance.setClientSideCallbacks(true);

        // Each ad unit is initialised separately with the same key.
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
        IronSource.Agent.init(appKey, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.init(appKey, IronSourceAdUnits.BANNER);
        IronSource.Agent.init(appKey, IronSourceAdUnits.OFFERWALL);

        IronSource.Agent.shouldTrackNetworkState(true);

        if (Debug.isDebugBuild)
        {
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setAdaptersDebug(true);
        }

        // Only the banner depends on the Ads setting; the interstitial load below runs regardless,
        // so the launch interstitial can still be auto-shown by InterstitialAdReadyEvent with ads
        // off.
        if (SettingsController.Instance.Ads)
        {
            IronSource.Agent.loadBanner(IronSourceBannerSize.SMART_BANNER, IronSourceBannerPosition.BOTTOM,
                                        _bannerPlacementName);
        }

        IronSource.Agent.loadInterstitial();
    }

    /// <summary>
    /// Every handler added here is removed in OnDisable, so re-enabling the controller attaches
    /// each handler once rather than stacking duplicates.
    /// </summary>
    void OnEnable()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;

        IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;

    }

    /// <summary>
    /// Must mirror each subscription in OnEnable; a missing removal would keep that handler firing
    /// while the controller is disabled.
    /// </summary>
    void OnDisable()
    {

        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;

        IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;

        IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent -= OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent -= GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent -= OfferwallAvailableEvent;
    }


    void OnApplicationPause(bool isPaused)
    {
        
    }

    /// <summary>
    /// Opened and closed form a pair: the game is frozen while the rewarded video is on screen and
    /// resumed after.
    /// </summary>
    void RewardedVideoAdOpenedEvent()
    {
        PauseApp();
    }

    void RewardedVideoAdClosedEvent()
    {
        ResumeApp();
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    { 
		
    }

    void RewardedVideoAdStartedEvent()
    {

    }

    void RewardedVideoAdEndedEvent()
    {

    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {

    }

    /// <summary>
    /// A load failure ends the launch attempt so the fake splash does not stay up waiting for an ad
    /// that will not arrive.
    /// </summary>
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
		if(_shouldDisplaySplashInterstitial)
		{
			_shouldDisplaySplashInterstitial = false;
			_fakeSplashScreen.SetActive(false);
		}
    }

    /// <summary>
    /// Clears the launch state, hides the banner while the interstitial covers the screen and
    /// freezes the game; InterstitialAdClosedEvent reverses both.
    /// </summary>
    void InterstitialAdShowSucceededEvent()
    {
		if(_shouldDisplaySplashInterstitial)
		{
			_shouldDisplaySplashInterstitial = false;
			_fakeSplashScreen.SetActive(false);
			
		}
		IronSource.Agent.hideBanner();
		PauseApp();
    }

    /// <summary>
    /// On a show failure the game was never paused, so only the launch state needs clearing.
    /// </summary>
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
		if(_shouldDisplaySplashInterstitial)
		{
			_shouldDisplaySplashInterstitial = false;
			_fakeSplashScreen.SetActive(false);
		}
    }

    void InterstitialAdClickedEvent()
    {

    }

    /// <summary>
    /// Reloads straight away so the next ShowInterstitial finds an ad ready, then resumes the game
    /// and brings the banner back.
    /// </summary>
    void InterstitialAdClosedEvent()
    {
        IronSource.Agent.loadInterstitial();
        ResumeApp();
        IronSource.Agent.displayBanner();
    }

    /// <summary>
    /// Fires after every load, including the reload in InterstitialAdClosedEvent; because the show
    /// handlers clear the flag first, those later loads do not auto-show.
    /// </summary>
    void InterstitialAdReadyEvent()
    {
		if(_shouldDisplaySplashInterstitial)
		{
			IronSource.Agent.showInterstitial(_interstitialPlacementInit);
		}
    }

    void InterstitialAdOpenedEvent()
    { 
    }

    void BannerAdLoadedEvent()
    {
       
    }

    void BannerAdLoadFailedEvent(IronSourceError error)
    {
       
    }

    void BannerAdClickedEvent()
    {
      
    }

    /// <summary>
    /// A full-screen banner click-through pauses the game until it is dismissed.
    /// </summary>
    void BannerAdScreenPresentedEvent()
    {
        PauseApp();
    }

    void BannerAdScreenDismissedEvent()
    {
        ResumeApp();
    }

    void BannerAdLeftApplicationEvent()
    {
      
    }

    void OfferwallAvailableEvent(bool canShowOfferwall)
    {

    }

    /// <summary>
    /// Paired with OfferwallClosedEvent, which resumes the game.
    /// </summary>
    void OfferwallOpenedEvent()
    {
        PauseApp();
    }

    void OfferwallShowFailedEvent(IronSourceError error)
    {
        
    }

    /// <summary>
    /// Debug builds log the "credits" and "totalCredits" entries; nothing is stored.
    /// </summary>
    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + "totalCredits = " + dict["totalCredits"]);
        }
    }

    void GetOfferwallCreditsFailedEvent(IronSourceError error)
    {

    }

    void OfferwallClosedEvent()
    {
        ResumeApp();
    }

    /// <summary>
    /// Stops all audio and game time; ResumeApp undoes this.
    /// </summary>
    void PauseApp()
    {
        AudioListener.pause = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Audio is unpaused only when the Music setting is on, so a player with music off stays muted
    /// after an ad; time scale is always reset to 1, whatever it was before the pause.
    /// </summary>
    void ResumeApp()
    {
        if(SettingsController.Instance.Music)
        {
            AudioListener.pause = false;
        }
        Time.timeScale = 1;
    }

    /// <summary>
    /// With no rewarded video ready, the no-video window is shown and false returned; true means
    /// only that a show was requested, not that the reward was earned.
    /// </summary>
    bool ShowRewardedAd(string placementName)
    {
        if(!IronSource.Agent.isRewardedVideoAvailable())
        {
            CanvasController.Instance.ShowNoRVWindow();
            return false;
        }
		
        IronSource.Agent.showRewardedVideo(placementName);
        return true;
    }

    /// <summary>
    /// Three gates: the Ads setting, an interstitial ready, and the placement not capped; if any
    /// fails it returns false without showing anything to the player.
    /// </summary>
    bool ShowInterstitial(string placementName)
    {
        if(!SettingsController.Instance.Ads || !IronSource.Agent.isInterstitialReady() ||
           IronSource.Agent.isInterstitialPlacementCapped(placementName))
        {
            return false;
        }

        if(Debug.isDebugBuild)
        {
            Debug.Log("SLOPEY ADS: Showing Interstitial " + placementName);
        }

        IronSource.Agent.showInterstitial(placementName);
        return true;
    }

    /// <summary>
    /// Endless mode uses the continue placement; every other mode uses the double-up placement.
    /// </summary>
    public bool ShowContinueRewardedAd()
    {
        string placementName;

        if(GameController.Instance.Mode == GameMode.Endless)
        {
            placementName = _rvPlacementContinue;
        }
        else
        {
            placementName = _rvDoubleUp;
        }

        return ShowRewardedAd(placementName);
    }

	public bool ShowDailyRewardRewardedAd()
    {
		return ShowRewardedAd(_rvPlacementDailyReward);
	}

    public bool ShowTitlePlus100RewardedAd()
    {
        return ShowRewardedAd(_rvPlacementPlus100Title);
    }

    public bool ShowShopPlus100RewardedAd()
    {
        return ShowRewardedAd(_rvPlacementPlus100Shop);
    }

    public bool ShowOpenChestRewardedAd()
    {
        return ShowRewardedAd(_rvPlacementOpenChest);
    }

    public bool ShowUnlockItemRewardedAd()
    {
        return ShowRewardedAd(_rvPlacementShopItemUnlock);
    }

    public bool ShowInitInterstitial()
    {
        return ShowInterstitial(_interstitialPlacementInit);
    }

    public bool ShowIdleInterstitial()
    {
        return ShowInterstitial(_interstitialPlacementIdle);
    }

    public bool ShowFocusInterstitial()
    {
        return ShowInterstitial(_interstitialPlacementFocus);
    }

    /// <summary>
    /// Endless mode uses the death placement; every other mode uses the levels-mode death
    /// placement.
    /// </summary>
    public bool ShowDeathInterstitial()
    {
        string placementName;
        if(GameController.Instance.Mode == GameMode.Endless)
        {
			placementName = _interstitialPlacementDeath;
		}else{
            placementName = _interstitialPlacementDeathLevelsMode;
        }
        return ShowInterstitial(placementName);
    }

    /// <summary>
    /// Destroys the banner through the SDK, unlike InterstitialAdShowSucceededEvent, which only
    /// hides it.
    /// </summary>
    public void HideBanner()
    {
        IronSource.Agent.destroyBanner();
    }

    /// <summary>
    /// No availability check is made here; the placement goes straight to the SDK, and the opened
    /// and closed handlers pause and resume the game.
    /// </summary>
    public void ShowOfferwall()
    {
        IronSource.Agent.showOfferwall(_offerwallPlacementName);
    }
}
