/*
 * Sets up ads: Start starts AdMob with the Android app id, then loads a bottom banner and an
 * interstitial from the Android unit ids. One static interstitial is kept, and each request
 * destroys the old one before loading a new one. The rewarded video shown through Unity Ads pays
 * out only when it finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{

	public string ANDROID_appId, ANDROID_bannerId, ANDROID_interstitialId;
	public string IPHONE_appId, IPHONE_bannerId, IPHONE_interstitialId;

	private BannerView bannerView;
	public static InterstitialAd Interstitial;

	private void Start()
	{
		string appId = ANDROID_appId;
		MobileAds.Initialize(appId);
		RequestBanner();
		RequestInterstitial();
	}

	private void RequestBanner()
	{
		string adUnitId = ANDROID_bannerId;
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public static void RequestInterstitial()
	{
		// The method is static, so it reads the unit id from the Ads component on the object named
		// "Scene Controller", and that object must exist.
		string adUnitId = GameObject.Find("Scene Controller").GetComponent<Ads>().ANDROID_interstitialId;

		// Destroying the previous ad first means only one interstitial is held at a time.
		if (Interstitial != null)
		{
			Interstitial.Destroy();
		}

		InterstitialAd interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		Interstitial = interstitial;
	}

	public static void ShowAdMobInterstitial()
	{
		// If the ad has not loaded yet, the call does nothing and requests no new ad.
		if (Interstitial.IsLoaded())
		{
			Interstitial.Show();
			// Requests the next interstitial once the shown one is closed, so a later call finds one
			// loading or ready.
			Interstitial.OnAdClosed += (sender, args) => RequestInterstitial();
		}
	}

	public static void ShowRewardedVideo()
	{
		var options = new ShowOptions();
		options.resultCallback = HandleShowResult;

		Advertisement.Show("rewardedVideo", options);
	}

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SceneController.AppleCount += 50;
                SceneController.ApplesText.text = SceneController.AppleCount.ToString();
                // The first child's Text is set to the same number so that both labels stay equal.
                SceneController.ApplesText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SceneController.AppleCount.ToString();
                Shop.WatchedAds++;
                // The counter goes 1, 2, 3, and on 3 it resets and unlocks a knife, so every third
                // finished video gives a knife.
                if (Shop.WatchedAds > 2)
                {
                    Shop.WatchedAds = 0;
                    Shop.UnlockRandomKnife();
                }
                // This saves after both the apple count and the counter change, so both are kept.
                SceneController.SavePrefs();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped - Do NOT reward the player");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show");
                break;
        }
    }
}
