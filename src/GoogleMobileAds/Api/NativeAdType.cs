namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerated type representing the native ad type for ad loading.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad type is custom template ad.
        /// </summary>
        CustomTemplate = 0
    };
}
