// Stand-in for Google Mobile Ads (not the real SDK): ads load at once; a rewarded video pays its
// reward and closes as soon as it is shown; what was shown is recorded in Shown and logged.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static readonly List<string> Shown = new List<string>();

        /// <summary>
        /// Does nothing here; the SDK's Initialize starts the SDK.
        /// </summary>
        public static void Initialize(string appId) { }

        internal static void Record(string ad)
        {
            Shown.Add(ad);
            UnityEngine.Debug.Log("Ad shown: " + ad);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>
    /// Has no Type or Amount, which the SDK's Reward carries.
    /// </summary>
    public class Reward : EventArgs { }

    public enum AdSize { Banner, SmartBanner }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            MobileAds.Record("banner");
        }

        public void Destroy() { }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            MobileAds.Record("interstitial");
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            loaded = false;
            MobileAds.Record("rewarded");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
