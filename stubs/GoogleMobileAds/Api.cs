// Stand-in for the Google Mobile Ads SDK: loading succeeds at once, each call prints one line, and a shown
// interstitial stays on screen until the host closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob: initialized " + appId);
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position) => (this.adUnitId, this.position) = (adUnitId, position);
        public void LoadAd(AdRequest request) => Debug.Log("AdMob: banner " + adUnitId + " loaded at " + position);
    }

    public class InterstitialAd
    {
        static InterstitialAd onScreen;
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            onScreen = this;
            Debug.Log("AdMob: interstitial shown");
        }

        public void Destroy()
        {
            Debug.Log("AdMob: interstitial destroyed");
            if (onScreen == this) onScreen = null;
        }

        // The viewer closes the interstitial on screen, if one is; the host calls this after each command.
        public static void CloseShown()
        {
            var ad = onScreen;
            if (ad == null) return;
            onScreen = null;
            Debug.Log("AdMob: interstitial closed");
            ad.OnAdClosed?.Invoke(ad, EventArgs.Empty);
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
