/*
 * Drives the menu through Program.Launch and Program.Do, which return a one-line text picture of
 * the screen. Each test checks that picture, PlayerPrefs values, scene objects found by name, and
 * the log lines that the Game base collects in output. Some tests launch twice, so that a setting
 * saved by the first launch is read back by the second. Delays are checked by advancing time with
 * wait commands.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void LaunchKeepsTheBannerSignsInAndOpensTheMenu()
    {
        Assert.StartsWith("menu", Program.Launch());
        Assert.Equal("loaded", Find<BannerWrapper>("adMob").bannerView.state);
        Assert.Contains("banner YOUR_BANNER_AD_UNIT_ID at Bottom: loaded", output.ToString());
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void MenuShowsPlayAndTheSavedSettings()
    {
        Program.Launch();
        Assert.Contains("mainButtons: play=True", Program.Do("play"));
        Assert.Equal(255, Find<Image>("vibrationsIcon").color.a);

        // These settings are written before the second Launch, so they must be read at startup.
        // With removeAds, adsButton is gone and secondButtons moves to x=-70. With
        // disableVibrations, the icon's alpha drops to 70.
        PlayerPrefs.SetInt("removeAds", 1);
        PlayerPrefs.SetInt("disableVibrations", 1);
        Program.Launch();
        Assert.Null(GameObject.Find("adsButton"));
        Assert.Equal(-70, GameObject.Find("secondButtons").transform.localPosition.x);
        Assert.Equal(70, Find<Image>("vibrationsIcon").color.a);
    }

    [Fact]
    public void VibrationsButtonFlipsTheSettingAndTheIcon()
    {
        Program.Launch();
        // The relaunch starts with the icon already dim, and the second press clears the value
        // back to 0. This shows the button toggles the setting rather than only turning it off.
        Assert.Contains("vibrationsIcon (dim)", Program.Do("vibrations"));
        Assert.Equal(1, PlayerPrefs.GetInt("disableVibrations"));
        Program.Launch();
        Assert.Contains("vibrationsIcon (dim)", Program.Do("play"));
        Assert.DoesNotContain("(dim)", Program.Do("vibrations"));
        Assert.Equal(0, PlayerPrefs.GetInt("disableVibrations"));
    }

    [Fact]
    public void RemoveAdsDestroysTheBannerAndTurnsEveryAdOff()
    {
        Program.Launch();
        Assert.DoesNotContain("adsButton", Program.Do("removeads"));
        Assert.Contains("banner YOUR_BANNER_AD_UNIT_ID at Bottom: destroyed", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));

        Program.Launch();
        // Clearing output leaves only what the ad calls below print. An empty [ads] log therefore
        // shows every banner and interstitial call is skipped once removeAds is saved.
        output.GetStringBuilder().Clear();
        AdMob ads = OnCamera<AdMob>();
        ads.requestBanner();
        ads.showBanner();
        ads.hideBanner();
        ads.destroyBanner();
        ads.RequestInterstitial();
        ads.showInterstitial();
        Assert.Null(Find<BannerWrapper>("adMob").bannerView);
        Assert.DoesNotContain("[ads]", output.ToString());
        Assert.Equal("no 'removeads' button on the screen", Program.Do("removeads"));
    }

    [Fact]
    public void AchievementsAndLeaderboardsListWhatWasReported()
    {
        Program.Launch();
        // BOARD must list 7 right after its name, even though 3 was reported after it.
        Social.ReportProgress("FIRST", 100, ok => { });
        Social.ReportScore(7, "BOARD", ok => { });
        Social.ReportScore(3, "BOARD", ok => { });
        Program.Do("achievements");
        Program.Do("leaderboards");
        Assert.Contains("[play games] achievements: FIRST", output.ToString());
        Assert.Contains("[play games] leaderboards: BOARD 7", output.ToString());
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Program.Launch();
        Program.Do("rate");
        Assert.Contains("[device] open https://play.google.com/store/apps/details?id=", output.ToString());
    }

    [Fact]
    public void ModeButtonsFadeThenLoadTheModeHalfASecondLater()
    {
        Program.Launch();
        // After 0.4 s the menu is still showing, and by 0.5 s in total classic has loaded, which
        // pins the delay between those two bounds.
        Assert.Contains("fade: fade", Program.Do("classic"));
        Assert.StartsWith("menu", Program.Do("wait 0.4"));
        Assert.StartsWith("classic", Program.Do("wait 0.1"));
        Program.Launch();
        Program.Do("fast");
        Assert.StartsWith("fast", Program.Do("wait 0.5"));
    }

    [Fact]
    public void CommandLoopPrintsTheScreenAfterEachCommand()
    {
        // The last three lines are the screen before any command, the screen after play, and the
        // error line for the unknown command.
        Console.SetIn(new StringReader("play\nbogus\n"));
        Program.Main();
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("menu | fade: fadeOut | adsButton | vibrationsIcon", lines[^3]);
        Assert.Contains("mainButtons: play=True", lines[^2]);
        Assert.Equal("no 'bogus' button on the screen", lines[^1]);
    }
}
