using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines APIs for the client wrapper around GADUNativeCustomTemplateAd.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Returns the image asset for the key as raw bytes, not as a decoded texture.
        /// </summary>
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
