namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines APIs for the client wrapper around GADMobileAds.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initialize the Google AdMobAds SDK.
        /// </summary>
        /// <param name="appId">
        /// The AdMob app ID.<see href="http://support.google.com/admob/bin/answer/3052638"/>
        /// </param>
        void Initialize(string appId);

        /// <summary>
        /// Convenience method to set the application volume in AdMobAds. Normal hierarchy
        /// rules apply, so setting the appVolumeDB will override a previously set
        /// app volume multiplication factor.
        /// </summary>
        /// <param name="volume">The application volume level, represented as a positive integer.
        /// The system converts appVolume to a decibel representation and sends it to the Google AdMobAds SDK.
        /// The volume can be changed at any time.</param>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Convenience method to set whether the application should be muted for AdMobAds.
        /// </summary>
        /// <param name="muted">Mutes the application audio if set to <c>true</c>, otherwise the app is unmuted.
        /// </param>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Convenience method to set whether the application should be paused when it goes to the background.
        /// Only for the iOS platform.
        /// <param name="pause">Iff set to <c>true</c> the app is paused when it goes to the background.
        /// </param>
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
