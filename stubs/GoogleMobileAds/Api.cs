// Stand-in for the Google Mobile Ads SDK: loading succeeds at once and each call prints one line.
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
        readonly string adUnitId;
        bool loaded;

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
            Debug.Log("AdMob: interstitial shown");
        }

        public void Destroy() => Debug.Log("AdMob: interstitial destroyed");
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
