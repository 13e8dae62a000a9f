using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines APIs for the client wrapper around GADUAdLoader.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when an native ad fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when an native template ad loads.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Load an ad using the provided request.
        /// </summary>
        /// <param name="request">An ad request.</param>
        void LoadAd(AdRequest request);
    }
}
