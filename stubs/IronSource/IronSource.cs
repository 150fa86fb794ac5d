// Stand-in for the IronSource mediation SDK (ads): banner, interstitial, rewarded video, offerwall.
// Every call prints "[IronSource] ..."; answers (events) come on later frames through Host.Later.
// Fill is on; environment variable TRICKS_ADFILL=0 turns it off (nothing loads, no video available).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class IronSource
{
    static IronSource _agent;
    public static IronSource Agent { get { return _agent ??= new IronSource(); } }

    // Read on every call, so a test may switch it during a run.
    public static bool Fill { get { return Environment.GetEnvironmentVariable("TRICKS_ADFILL") != "0"; } }

    bool _rvAvailable, _interstitialReady, _bannerLoaded;
    // Host/test-facing: whether a banner is on screen.
    public bool BannerVisible { get; private set; }

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Hook() { Host.Reset += () => { _agent = null; IronSourceEvents.Clear(); }; }

    static void Print(string s) { Host.Print("[IronSource] " + s); }
    static IronSourceError NoFill() { return new IronSourceError(509, "No ads to show"); }

    // Raises an event on a later frame (seconds of unscaled time), printing it when it happens.
    static void Raise(string name, Action raise, float seconds = 0f)
    {
        Host.Later(() => { Print(name); raise(); }, seconds);
    }

    /// <summary>
    /// Only the rewarded video and offerwall units get an answer here. The loads and shows below
    /// never check that init ran, whereas the real SDK needs init first.
    /// </summary>
    public void init(string appKey, string adUnit)
    {
        Print("init " + appKey + " " + adUnit);
        if (adUnit == IronSourceAdUnits.REWARDED_VIDEO)
        {
            bool fill = Fill;
            Raise("onRewardedVideoAvailabilityChangedEvent " + fill, () => { _rvAvailable = fill; IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent), fill); }, 0.5f);
        }
        else if (adUnit == IronSourceAdUnits.OFFERWALL)
        {
            bool fill = Fill;
            Raise("onOfferwallAvailableEvent " + fill, () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onOfferwallAvailableEvent), fill), 0.5f);
        }
    }

    public void setSegment(IronSourceSegment segment)
    {
        var parts = new List<string>();
        if (segment.customs != null) foreach (var kv in segment.customs) parts.Add(kv.Key + "=" + kv.Value);
        Print("setSegment " + string.Join(" ", parts));
    }

    /// <summary>
    /// These five calls only print, while the real SDK acts on each one.
    /// </summary>
    public void setConsent(bool consent) { Print("setConsent " + consent); }
    public void shouldTrackNetworkState(bool track) { Print("shouldTrackNetworkState " + track); }
    public void validateIntegration() { Print("validateIntegration"); }
    public void setAdaptersDebug(bool enabled) { Print("setAdaptersDebug " + enabled); }
    public void onApplicationPause(bool paused) { Print("onApplicationPause " + paused); }

    // Banner
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position, string placementName)
    {
        Print("loadBanner " + size.Description + " " + position + " " + placementName);
        if (Fill)
            Raise("onBannerAdLoadedEvent", () => { _bannerLoaded = BannerVisible = true; IronSourceEvents.Invoke(nameof(IronSourceEvents.onBannerAdLoadedEvent)); }, 0.5f);
        else
            Raise("onBannerAdLoadFailedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onBannerAdLoadFailedEvent), NoFill()), 0.5f);
    }

    public void displayBanner() { BannerVisible = _bannerLoaded; Print("displayBanner" + (_bannerLoaded ? "" : " (no banner loaded)")); }
    public void hideBanner() { BannerVisible = false; Print("hideBanner"); }
    public void destroyBanner() { _bannerLoaded = BannerVisible = false; Print("destroyBanner"); }

    // Interstitial: load -> ready; show -> opened, show-succeeded, then closed about a second later.
    public void loadInterstitial()
    {
        Print("loadInterstitial");
        if (Fill)
            Raise("onInterstitialAdReadyEvent", () => { _interstitialReady = true; IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdReadyEvent)); }, 0.5f);
        else
            Raise("onInterstitialAdLoadFailedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdLoadFailedEvent), NoFill()), 0.5f);
    }

    public bool isInterstitialReady() { return _interstitialReady && Fill; }
    /// <summary>
    /// Always false here, while the real SDK reports whether the placement has reached the capping
    /// set for it.
    /// </summary>
    public bool isInterstitialPlacementCapped(string placementName) { return false; }

    public void showInterstitial(string placementName)
    {
        Print("showInterstitial " + placementName);
        if (!isInterstitialReady())
        {
            Raise("onInterstitialAdShowFailedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdShowFailedEvent), NoFill()));
            return;
        }
        _interstitialReady = false;
        Raise("onInterstitialAdOpenedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdOpenedEvent)));
        Raise("onInterstitialAdShowSucceededEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdShowSucceededEvent)));
        Raise("onInterstitialAdClosedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onInterstitialAdClosedEvent)), 1f);
    }

    // Rewarded video: available once initialized; show -> opened, started, then ended, rewarded, closed.
    public bool isRewardedVideoAvailable() { return _rvAvailable && Fill; }

    public void showRewardedVideo(string placementName)
    {
        Print("showRewardedVideo " + placementName);
        if (!isRewardedVideoAvailable())
        {
            Raise("onRewardedVideoAdShowFailedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdShowFailedEvent), NoFill()));
            return;
        }
        // The reward name and amount are fixed here, while the real SDK reads them from the
        // placement's server-side settings.
        var placement = new IronSourcePlacement(placementName, "Virtual Item", 1);
        Raise("onRewardedVideoAdOpenedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdOpenedEvent)));
        Raise("onRewardedVideoAdStartedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdStartedEvent)));
        Raise("onRewardedVideoAdEndedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdEndedEvent)), 1f);
        Raise("onRewardedVideoAdRewardedEvent " + placement, () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdRewardedEvent), placement), 1f);
        Raise("onRewardedVideoAdClosedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onRewardedVideoAdClosedEvent)), 1f);
    }

    // Offerwall: opened, then closed about a second later; it credits nothing.
    public void showOfferwall(string placementName)
    {
        Print("showOfferwall " + placementName);
        if (!Fill)
        {
            Raise("onOfferwallShowFailedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onOfferwallShowFailedEvent), NoFill()));
            return;
        }
        Raise("onOfferwallOpenedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onOfferwallOpenedEvent)));
        Raise("onOfferwallClosedEvent", () => IronSourceEvents.Invoke(nameof(IronSourceEvents.onOfferwallClosedEvent)), 1f);
    }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent,
        onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    /// <summary>
    /// This stub never raises the clicked events, or the banner screen and left-application events
    /// below, because nothing can be tapped here; the real SDK raises them on user action.
    /// </summary>
    public static event Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent,
        onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;

    public static event Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent,
        onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;

    public static event Action onOfferwallClosedEvent, onOfferwallOpenedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent, onGetOfferwallCreditsFailedEvent;
    /// <summary>
    /// This stub never raises this event or onGetOfferwallCreditsFailedEvent.
    /// </summary>
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;

    const BindingFlags Fields = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    // Raise an event by name (its backing field), with no argument or one.
    static object Get(string name) { return typeof(IronSourceEvents).GetField(name, Fields).GetValue(null); }
    internal static void Invoke(string name) { ((Action)Get(name))?.Invoke(); }
    internal static void Invoke<T>(string name, T arg) { ((Action<T>)Get(name))?.Invoke(arg); }

    internal static void Clear()
    {
        foreach (var f in typeof(IronSourceEvents).GetFields(Fields))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }
}

public class IronSourcePlacement
{
    readonly string _placementName, _rewardName;
    readonly int _rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        _placementName = placementName; _rewardName = rewardName; _rewardAmount = rewardAmount;
    }

    public string getPlacementName() { return _placementName; }
    public string getRewardName() { return _rewardName; }
    public int getRewardAmount() { return _rewardAmount; }
    public override string ToString() { return _placementName + " : " + _rewardName + " : " + _rewardAmount; }
}

public class IronSourceError
{
    readonly int _code;
    readonly string _description;

    public IronSourceError(int code, string description) { _code = code; _description = description; }

    public int getCode() { return _code; }
    public string getDescription() { return _description; }
    public override string ToString() { return _code + " : " + _description; }
}

public class IronSourceSegment
{
    public Dictionary<string, string> customs;
}

public class IronSourceConfig
{
    static IronSourceConfig _instance;
    public static IronSourceConfig Instance { get { return _instance ??= new IronSourceConfig(); } }

    public void setClientSideCallbacks(bool status) { Host.Print("[IronSource] setClientSideCallbacks " + status); }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial",
        OFFERWALL = "offerwall", BANNER = "banner";
}

public class IronSourceBannerSize
{
    /// <summary>
    /// Only the smart size exists here, while the real class also has BANNER, LARGE and RECTANGLE.
    /// </summary>
    public static readonly IronSourceBannerSize SMART_BANNER = new IronSourceBannerSize("SMART");
    public string Description { get; }
    IronSourceBannerSize(string description) { Description = description; }
}

public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }
