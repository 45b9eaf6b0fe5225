// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api), an ad service: an ad is loaded
// once LoadAd is called, and Show plays it as a fully watched ad. No ad is fetched or shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("MobileAds.Initialize " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

    public class Reward : EventArgs
    {
        public string Type { get; set; } = "revive";
        public double Amount { get; set; } = 1;
    }

    static class Events
    {
        /// <summary>Handlers of scripts that were destroyed (an earlier scene's) are not called.</summary>
        public static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler == null) return;
            foreach (EventHandler<T> h in handler.GetInvocationList())
                if (!(h.Target is UnityEngine.Object o) || o) h(sender, args);
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }
        /// <summary>
        /// Marks the ad loaded and raises OnAdLoaded at once, inside the call, while the real
        /// plugin requests an ad over the network and reports later, possibly through
        /// OnAdFailedToLoad, which this stub never raises.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; Events.Raise(OnAdLoaded, this, EventArgs.Empty); }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ad] interstitial shown");
            Events.Raise(OnAdOpening, this, EventArgs.Empty);
            Events.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; Events.Raise(OnAdLoaded, this, EventArgs.Empty); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ad] reward video watched");
            Events.Raise(OnAdOpening, this, EventArgs.Empty);
            Events.Raise(OnAdStarted, this, EventArgs.Empty);
            // The reward is always granted, before OnAdClosed, with no one watching.
            Events.Raise(OnAdRewarded, this, new Reward());
            Events.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}
