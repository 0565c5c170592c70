// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): plain, no ad network. Loads succeed at
// once and raise OnAdLoaded; Show prints which ad it showed. An interstitial shows once: after
// that it loads nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public List<string> Keywords { get; } = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            /// <summary>
            /// Unlike the Google library, whose builder adds the id to the request's test devices,
            /// this stub drops the device id.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => request;
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() => Debug.Log("AdMob: banner shown");
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        bool shown;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { if (!shown) OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() { shown = true; Debug.Log("AdMob: interstitial shown"); }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob: rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is fixed at 10 coins here and is raised synchronously inside Show. The
            // real ad raises it later, once the video has been watched.
            OnAdRewarded?.Invoke(this, new Reward { Amount = 10, Type = "coins" });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
