/*
 * Creates and loads a bottom, smart-size banner at scene start and on each requestBanner call,
 * unless "removeAds" is 1.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class BannerWrapper : MonoBehaviour
{
    public BannerView bannerView;

    void Start()
    {
        requestBanner();
    }

    public void requestBanner() {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
            // This replaces bannerView, so AdMob's later calls act on the newest banner.
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the banner with the request.
            bannerView.LoadAd(request);
        }
    }
}
