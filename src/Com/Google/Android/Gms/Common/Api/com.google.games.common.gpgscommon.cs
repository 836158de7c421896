/*
 * Declares contracts for two plugin areas: Play Games result and player-stats types, and the
 * mobile ads API enums and client interfaces. None of these types holds state or logic. Each
 * interface only fixes the method and event signatures an implementation must supply.
 * ResultCallback is constrained to Result, so any callback can rely on getStatus whatever result
 * it is typed to. The banner and interstitial client interfaces pair create and load calls with
 * events raised afterwards for the loaded, failed, opened, closed and left-application outcomes.
 */
using System;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }
}

namespace Com.Google.Android.Gms.Common.Api
{
  /// <summary>
  /// The where clause lets onResult receive the concrete result type while still guaranteeing that
  /// the result has a getStatus member.
  /// </summary>
  public interface ResultCallback<R> where R : Result
  {
    void onResult(R result);
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  public interface PlayerStats
  {
    float getAverageSessionLength();

    float getChurnProbability();

    int getDaysSinceLastPlayed();

    int getNumberOfPurchases();

    int getNumberOfSessions();

    float getSessionPercentile();

    float getSpendPercentile();

    float getSpendProbability();

    float getHighSpenderProbability();

    float getTotalSpendNext28Days();
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  using Com.Google.Android.Gms.Common.Api;

  public interface Stats
  {
    /// <summary>
    /// forceReload is passed through to the implementation, and the pending result wraps
    /// Stats_LoadPlayerStatsResultObject rather than the Stats_LoadPlayerStatsResult interface.
    /// </summary>
    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
  }
}

namespace Com.Google.Android.Gms.Games.Stats
{
  using Com.Google.Android.Gms.Common.Api;

  public interface Stats_LoadPlayerStatsResult : Result
  {
    PlayerStats getPlayerStats();
  }
}

namespace GoogleMobileAds.Api
{
  public enum AdPosition
  {
    /// <summary>
    /// Each position's integer is pinned to 0 through 6, so reordering the members does not change
    /// the value an int cast yields.
    /// </summary>
    Top = 0,
    Bottom = 1,
    TopLeft = 2,
    TopRight = 3,
    BottomLeft = 4,
    BottomRight = 5,
    Center = 6,
  }
}

namespace GoogleMobileAds.Api
{
  public enum Gender
  {
    /// <summary>
    /// Members take implicit values from 0, so Unknown is the value of an uninitialised Gender.
    /// </summary>
    Unknown,
    Male,
    Female,
  }
}

namespace GoogleMobileAds.Api
{
  /// <summary>
  /// RecordResolution reports the outcome of a purchase as one of the PurchaseResolutionType
  /// values.
  /// </summary>
  public interface ICustomInAppPurchase
  {
    string ProductId { get; }

    void RecordResolution(PurchaseResolutionType resolution);
  }
}

namespace GoogleMobileAds.Api
{
  public enum NativeAdType
  {
    CustomTemplate,
  }
}

namespace GoogleMobileAds.Api
{
  public enum PurchaseResolutionType
  {
    Failure,
    Success,
    Cancelled,
    InvalidProduct,
  }
}

namespace GoogleMobileAds.Common
{
  using GoogleMobileAds.Api;
  using System;

  internal interface IAdLoaderClient
  {
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    void LoadAd(AdRequest request);
  }
}

namespace GoogleMobileAds.Common
{
  using GoogleMobileAds.Api;
  using System;

  internal interface IBannerClient
  {
    event EventHandler<EventArgs> OnAdLoaded;

    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<EventArgs> OnAdOpening;

    event EventHandler<EventArgs> OnAdClosed;

    event EventHandler<EventArgs> OnAdLeavingApplication;

    /// <summary>
    /// One overload places the banner by a named AdPosition and the other by x and y coordinates.
    /// </summary>
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

    void LoadAd(AdRequest request);

    void ShowBannerView();

    void HideBannerView();

    void DestroyBannerView();
  }
}

namespace GoogleMobileAds.Common
{
  using System.Collections.Generic;

  internal interface ICustomNativeTemplateClient
  {
    string GetTemplateId();

    byte[] GetImageByteArray(string key);

    List<string> GetAvailableAssetNames();

    string GetText(string key);

    void PerformClick(string assetName);

    void RecordImpression();
  }
}

namespace GoogleMobileAds.Common
{
  using GoogleMobileAds.Api;
  using System;

  internal interface IInterstitialClient
  {
    event EventHandler<EventArgs> OnAdLoaded;

    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<EventArgs> OnAdOpening;

    event EventHandler<EventArgs> OnAdClosed;

    event EventHandler<EventArgs> OnAdLeavingApplication;

    void CreateInterstitialAd(string adUnitId);

    void LoadAd(AdRequest request);

    /// <summary>
    /// Lets a caller check readiness before calling ShowInterstitial.
    /// </summary>
    bool IsLoaded();

    void ShowInterstitial();

    void DestroyInterstitial();
  }
}
