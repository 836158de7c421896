// Stand-in for the Google Mobile Ads service: no ad is fetched or drawn. Each banner and interstitial
// keeps its state (loaded, shown, hidden, destroyed) and prints every change on one line with its ad
// unit id. AdPosition and the ad interfaces are in src/Com/.../com.google.games.common.gpgscommon.cs.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }

    public abstract class Ad
    {
        readonly string kind;
        public string state = "created";

        protected Ad(string kind) => this.kind = kind;

        /// <summary>A destroyed ad stays destroyed.</summary>
        protected void Set(string value)
        {
            if (state == "destroyed") return;
            state = value;
            Console.WriteLine($"[ads] {kind}: {value}");
        }

        public void LoadAd(AdRequest request) => Set("loaded");
        public void Destroy() => Set("destroyed");
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base($"banner {adUnitId} at {position}") { }
        public void Show() => Set("shown");
        public void Hide() => Set("hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base("interstitial " + adUnitId) { }
        public bool IsLoaded() => state == "loaded";
        public void Show()
        {
            if (IsLoaded()) Set("shown");
        }
    }
}
