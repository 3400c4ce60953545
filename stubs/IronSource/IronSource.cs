// Stand-in for the ironSource ads SDK (IronSource.Agent, IronSourceEvents, IronSourceError,
// IronSourcePlacement). No ad network: once initialized, a rewarded video is always available and is
// reported watched; an interstitial loads and shows. As the real SDK does, the events are delivered on a
// later frame (engine clock, unscaled), never inside the call. Every call is printed with "[ads]".
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceError
{
    readonly int code;
    readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public override string ToString() { return code + " : " + description; }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName; this.rewardName = rewardName; this.rewardAmount = rewardAmount;
    }
    public override string ToString() { return placementName + " : " + rewardName + " : " + rewardAmount; }
}

public static class IronSourceEvents
{
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;

    // A fresh process has no subscribers.
    static IronSourceEvents()
    {
        EngineHost.Resetting += () =>
        {
            onInterstitialAdShowSucceededEvent = null; onInterstitialAdLoadFailedEvent = null;
            onInterstitialAdShowFailedEvent = null; onInterstitialAdClosedEvent = null;
            onRewardedVideoAdOpenedEvent = null; onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
        };
    }

    internal static void InterstitialShowSucceeded() { onInterstitialAdShowSucceededEvent?.Invoke(); }
    internal static void InterstitialLoadFailed(IronSourceError e) { onInterstitialAdLoadFailedEvent?.Invoke(e); }
    internal static void InterstitialShowFailed(IronSourceError e) { onInterstitialAdShowFailedEvent?.Invoke(e); }
    internal static void InterstitialClosed() { onInterstitialAdClosedEvent?.Invoke(); }
    internal static void RewardedVideoOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RewardedVideoRewarded(IronSourcePlacement p) { onRewardedVideoAdRewardedEvent?.Invoke(p); }
    internal static void RewardedVideoAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
}

public class IronSource
{
    /// <summary>Seconds from show to the "opened" event, and from show to the end of the ad.</summary>
    const float OpenDelay = 0.1f, AdLength = 1f;

    /// <summary>Every call the game made, in order (host/tests may read it).</summary>
    public static readonly List<string> Asked = new List<string>();

    static readonly IronSource agent = new IronSource();
    public static IronSource Agent { get { return agent; } }

    bool initialized, interstitialLoaded, interstitialShowing, rewardedShowing;

    static IronSource()
    {
        EngineHost.Resetting += () =>
        {
            agent.initialized = agent.interstitialLoaded = agent.interstitialShowing = agent.rewardedShowing = false;
        };
    }

    IronSource() { }

    static void Ask(string what)
    {
        Asked.Add(what);
        Console.WriteLine("[ads] " + what);
    }

    /// <summary>Delivers an SDK event on a later frame; an exception in the game's handler is logged, as Unity does.</summary>
    static void Later(float delay, string what, Action deliver)
    {
        EngineHost.AddTimer(delay, false, () =>
        {
            Console.WriteLine("[ads] " + what);
            try { deliver(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }, null);
    }

    public void init(string appKey)
    {
        Ask("init " + appKey);
        if (initialized) return;
        initialized = true;
        Later(0f, "rewarded video available", () => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
    }

    public void setUserId(string userId) { Ask("setUserId " + userId); }

    public void validateIntegration() { Ask("validateIntegration"); }

    public void loadInterstitial()
    {
        Ask("loadInterstitial");
        if (!initialized)
        {
            Later(0f, "interstitial load failed", () => IronSourceEvents.InterstitialLoadFailed(new IronSourceError(508, "init not called")));
            return;
        }
        // Loading succeeds at once and raises no event in this stub, unlike the real SDK, which
        // reports a loaded interstitial through its interstitial-ready event.
        interstitialLoaded = true;
    }

    public void showInterstitial()
    {
        Ask("showInterstitial");
        if (!interstitialLoaded || interstitialShowing)
        {
            Later(0f, "interstitial show failed", () => IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialLoaded = false;
        interstitialShowing = true;
        Later(OpenDelay, "interstitial shown", IronSourceEvents.InterstitialShowSucceeded);
        Later(AdLength, "interstitial closed", () => { interstitialShowing = false; IronSourceEvents.InterstitialClosed(); });
    }

    public bool isRewardedVideoAvailable() { return initialized && !rewardedShowing; }

    public void showRewardedVideo()
    {
        Ask("showRewardedVideo");
        if (!initialized || rewardedShowing)
        {
            // A rewarded video that cannot be shown is only printed in this stub, unlike the real
            // SDK, which reports it through its rewarded-video show-failed event.
            Console.WriteLine("[ads] no rewarded video to show");
            return;
        }
        rewardedShowing = true;
        Later(OpenDelay, "rewarded video opened", IronSourceEvents.RewardedVideoOpened);
        // The ad ends with the reward event alone in this stub, unlike the real SDK, which also
        // raises its rewarded-video closed event.
        Later(AdLength, "rewarded video watched", () =>
        {
            rewardedShowing = false;
            IronSourceEvents.RewardedVideoRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
        });
    }
}
