/*
 * Every Google Mobile Ads call is gated by the PlayerPrefs flag "removeAds": when it equals 1,
 * each public method does nothing. Interstitials are created and released here, one per scene.
 * Banner calls go through the BannerWrapper found on the "adMob" object and act on its bannerView.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
public class AdMob : MonoBehaviour
{
    //banner
    BannerWrapper bannerWrapper;
    GameObject adMobObject;
    //interstitial
    InterstitialAd interstitial;
    AdRequest request;

    void Start()
    {
        // Found by name; the banner methods below need this lookup done before they run.
        adMobObject = GameObject.Find("adMob");
        bannerWrapper = adMobObject.GetComponent<BannerWrapper>();
    }

    // Each game scene requests its own interstitial; it is freed with the scene
    void OnDestroy()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    // Metody Reklamy pozycji
    public void RequestInterstitial()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            // Each call replaces the previous interstitial with a new one and starts loading it.
            interstitial = new InterstitialAd(adUnitId);
            // Create an empty ad request.
            request = new AdRequest.Builder().Build();
            // Load the interstitial with the request.
            interstitial.LoadAd(request);
        }
    }

    public void showInterstitial()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            // The ad is shown only if loading has finished; one still loading is skipped, not
            // queued.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
    }


    //Metody Reklamy banera
    public void hideBanner()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            bannerWrapper.bannerView.Hide();
        }
    }
    public void showBanner()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            bannerWrapper.bannerView.Show();
        }
    }
    public void destroyBanner()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            bannerWrapper.bannerView.Destroy();
        }
    }
    public void requestBanner()
    {
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            bannerWrapper.requestBanner();
        }
    }
}
