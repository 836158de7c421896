/*
 * Plays whole runs of both modes by command. Start opens a mode from a new launch and gets past
 * the tutorial and the countdown. Play then steers the player onto or away from the next live row
 * in 0.05 s steps, and ScoreUpTo and Miss wrap it to reach a score or the end menu. The tests
 * check scores, speed waves, saved bests, ad and game-service reports, pause, restart and share.
 * PlayerPrefs written earlier in a test carry into its later launches, and the tutorial,
 * best-score and game-count checks depend on that.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Game
{
    /// <summary>A new launch, the mode opened from the menu, its tutorial closed if it shows, and the 2 s before GO.</summary>
    static string Start(string mode)
    {
        // The 0.5 s wait lets the fade load the mode before the screen is checked for the
        // tutorial. The final 2 s reaches GO.
        Program.Launch();
        Program.Do(mode);
        if (Program.Do("wait 0.5").Contains("tutorial")) Program.Do("tutorial");
        return Program.Do("wait 2");
    }

    /// <summary>
    /// Classic scenes carry gameController on the camera, and fast ones fall back to
    /// gameControllerFast.
    /// </summary>
    static int Score() => OnCamera<gameController>()?.getScore() ?? OnCamera<gameControllerFast>().getScore();
    static GameObject EndMenu() => OnCamera<ShareImageCanvas>().endMenu;

    /// <summary>The lowest row that can still meet the player: the revealed one.</summary>
    static blockController NextRow() => Engine.scene.Select(g => g.GetComponent<blockController>())
        .Where(r => r != null && r.blocksArray[0].GetComponent<BoxCollider2D>().enabled).OrderBy(r => r.transform.position.y).FirstOrDefault();

    /// <summary>Plays as a player would, meeting the next row with its colour (hit) or another, until done.</summary>
    static void Play(bool hit, System.Func<bool> done)
    {
        // At 0.05 s a step, 20000 steps is 1000 s of game time, and the run is then taken as
        // stalled.
        for (int step = 0; !done(); step++)
        {
            Assert.True(step < 20000, "the run stalled");
            GameObject player = GameObject.Find("player");
            // NextRow skips rows whose first collider is off, because those have already been met.
            // It is null during a SPEED UP pause, and the player is gone once the run ends; in
            // either case time just advances.
            if (NextRow() is blockController row && player != null)
            {
                // A block matches when it lies within 0.1 of the player's x and has the same red
                // channel.
                bool Matches() => row.blocksArray.Any(b => b.GetComponent<SpriteRenderer>().color.r == player.GetComponent<SpriteRenderer>().color.r
                    && System.Math.Abs(b.transform.position.x - player.transform.position.x) < 0.1f);
                // Classic steps right through three lanes and fast taps through three colours, so
                // three moves reach every option. For a miss, moves continue until nothing
                // matches.
                for (int moves = 0; moves < 3 && Matches() != hit; moves++) Program.Do(OnCamera<gameController>() != null ? "right" : "tap");
            }
            Program.Do("wait 0.05");
        }
    }

    static void ScoreUpTo(int score) => Play(true, () => Score() >= score);
    static void Miss() => Play(false, () => EndMenu().activeSelf);

    [Theory]
    [InlineData("classic", "tutorialClassic")]
    [InlineData("fast", "tutorialFast")]
    public void TutorialShowsOnTheFirstLaunchOnly(string mode, string key)
    {
        Program.Launch();
        Program.Do(mode);
        // On the first play the tutorial shows and the banner is destroyed, and 3 s with it open
        // spawn no row. Closing it saves the mode's key, reloads the banner and starts the
        // countdown.
        Assert.Contains("tutorial", Program.Do("wait 0.5"));
        Assert.Equal("destroyed", Find<BannerWrapper>("adMob").bannerView.state);
        Assert.DoesNotContain("row", Program.Do("wait 3"));
        Program.Do("tutorial");
        Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal("loaded", Find<BannerWrapper>("adMob").bannerView.state);
        Assert.Contains("score \"GO\"", Program.Do("wait 2"));

        Program.Launch();
        Program.Do(mode);
        Assert.DoesNotContain("tutorial", Program.Do("wait 0.5"));
        Assert.Contains("score \"GO\"", Program.Do("wait 2"));
    }

    [Fact]
    public void ClassicRunScoresOnItsColourAndEndsOnAnother()
    {
        // The player starts at x=0. Right goes to 1.8, then wraps to -1.8, and left goes back to
        // 1.8.
        Assert.Matches(@"player \w+ x=0 \| score ""GO"" \| row y=6.0 \[\w+ \w+ \w+\]", Start("classic"));
        Assert.Contains("x=1.8", Program.Do("right"));
        Assert.Contains("x=-1.8", Program.Do("right"));
        Assert.Contains("x=1.8", Program.Do("left"));

        ScoreUpTo(1);
        // The row just met keeps speed 10. Only two of its three blocks remain in the scene, and
        // its colliders are off so NextRow moves on to the revealed FilledBlock row. A second
        // later the met row is gone.
        blockController met = Engine.scene.Select(g => g.GetComponent<blockController>()).First(r => r != null);
        Assert.Equal(10, met.speed);
        Assert.Equal(2, met.blocksArray.Count(Engine.scene.Contains));
        Assert.All(met.blocksArray, b => Assert.False(b.GetComponent<BoxCollider2D>().enabled));
        Assert.Equal("FilledBlock", NextRow().blocksArray[0].GetComponent<SpriteRenderer>().sprite.name);
        Program.Do("wait 1");
        Assert.DoesNotContain(met.gameObject, Engine.scene);

        Miss();
        // The best is saved under najWynik. The player is removed and every row stops at speed 0.
        Assert.Contains("endScore \"1\" | highScore \"HIGH SCORE: 1\"", Program.Do("wait 0.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("najWynik"));
        Assert.Null(GameObject.Find("player"));
        Assert.All(Engine.scene.Select(g => g.GetComponent<blockController>()).Where(r => r != null), r => Assert.Equal(0, r.speed));

        // A scoreless second run must leave the best at 1.
        Start("classic");
        Miss();
        Assert.Equal("HIGH SCORE: 1", Find<Text>("highScore").text);
        Assert.Equal(1, PlayerPrefs.GetInt("najWynik"));
    }

    [Fact]
    public void FastRunTapsThroughTheColours()
    {
        Assert.Contains("player blue", Start("fast"));
        // Exactly one indicator has the fill sprite. Taps cycle blue, yellow, red and back to
        // blue.
        string Filled() => new[] { "red", "blue", "yellow" }.Single(c => Find<SpriteRenderer>(c + "Indicator").sprite.name == "fill");
        Assert.Equal("blue", Filled());
        Assert.Contains("player yellow", Program.Do("tap"));
        Assert.Equal("yellow", Filled());
        Assert.Contains("player red", Program.Do("tap"));
        Assert.Equal("red", Filled());
        Assert.Contains("player blue", Program.Do("tap"));
        Assert.Contains(NextRow().blocksArray.Single().tag, new[] { "blue", "yellow", "red" });

        ScoreUpTo(2);
        Miss();
        Assert.Equal("HIGH SCORE: 2", Find<Text>("highScore").text);
        Assert.Equal(2, PlayerPrefs.GetInt("bestScoreFast"));
    }

    [Theory]
    [InlineData("classic")]
    [InlineData("fast")]
    public void WavesOfTenSpeedUpUntilTheCap(string mode)
    {
        Start(mode);
        // Each ten points shows SPEED UP at size 150 with no row ahead. A second later the count
        // returns and rows come at speed 3, about 3 apart.
        ScoreUpTo(10);
        Assert.Equal("SPEED UP", Find<Text>("score").text);
        Assert.Equal(150, Find<Text>("score").fontSize);
        Assert.Null(NextRow());
        Program.Do("wait 1");
        Assert.Equal("10", Find<Text>("score").text);
        Assert.Equal(3f, NextRow().speed);
        Program.Do("wait 1");
        float[] heights = Engine.scene.Where(g => g.GetComponent<blockController>()?.speed == 3f).Select(g => g.transform.position.y).OrderBy(y => y).ToArray();
        Assert.InRange(heights[1] - heights[0], 2.95f, 3.05f);

        // At 150 another wave still shows SPEED UP, but at 160 the text reads RELAX.
        ScoreUpTo(150);
        Assert.Equal("SPEED UP", Find<Text>("score").text);
        ScoreUpTo(160);
        Assert.Equal("RELAX", Find<Text>("score").text);
    }

    [Theory]
    [InlineData("classic", "YOUR_ACHIEVEMENT_FIRST_TIME_ID", "YOUR_CLASSIC_LEADERBOARD_ID 0")]
    [InlineData("fast", "ACHIEVEMENT_ID_GAMES_1", "LEADERBOARD_ID_FAST 0")]
    public void GameOverCountsReportsAndShowsAnInterstitialEveryThirdTime(string mode, string achievement, string score)
    {
        Start(mode);
        // The interstitial must appear only after the third loss. The 2.5 s wait covers the
        // restart's load and its 2 s countdown.
        for (int game = 1; game <= 3; game++)
        {
            Miss();
            Assert.Equal(game == 3, output.ToString().Contains("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID: shown"));
            Program.Do("restart");
            Program.Do("wait 2.5");
        }
        Assert.Equal(3, PlayerPrefs.GetInt("iloscGier"));
        Assert.Equal(3, PlayerPrefs.GetInt("0pointsCount"));
        Social.ShowAchievementsUI();
        Social.ShowLeaderboardUI();
        Assert.Contains(achievement, output.ToString());
        Assert.Contains(score, output.ToString());
    }

    [Fact]
    public void BackPausesAndLeaves()
    {
        Program.Launch();
        Program.Do("classic");
        Program.Do("wait 0.5");
        // Back does nothing while the tutorial is open. During play it pauses at timeScale 0, and
        // no row spawns in 3 s. Back again, resume, or menu each restore timeScale 1.
        Assert.DoesNotContain("pauseMenu", Program.Do("back"));
        Program.Do("tutorial");
        Assert.Contains("pauseMenu", Program.Do("back"));
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("row", Program.Do("wait 3"));
        Assert.DoesNotContain("pauseMenu", Program.Do("back"));
        Assert.Equal(1, Time.timeScale);
        Program.Do("back");
        Assert.DoesNotContain("pauseMenu", Program.Do("resume"));
        Assert.Equal(1, Time.timeScale);
        Program.Do("back");
        Program.Do("menu");
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("menu", Program.Do("wait 0.5"));

        Start("classic");
        Miss();
        Program.Do("back");
        Assert.StartsWith("menu", Program.Do("wait 0.5"));
    }

    [Fact]
    public void RestartPlaysTheSameModeAgain()
    {
        Start("fast");
        Miss();
        Program.Do("restart");
        Assert.Matches("^fast .*player blue", Program.Do("wait 0.5"));
        Assert.Contains("score \"GO\"", Program.Do("wait 2"));
    }

    [Fact]
    public void ShareSavesTheScreenAndSendsTheScore()
    {
        Start("classic");
        ScoreUpTo(1);
        Miss();
        // Sharing hides the banner and writes exactly one PNG into the data folder. The shared
        // text carries the score and a content URI naming that file. The end menu then returns and
        // the banner shows again.
        string shown = Program.Do("share");
        string said = output.ToString();
        Assert.Contains("[ads] banner YOUR_BANNER_AD_UNIT_ID at Bottom: hidden", said);
        Assert.Contains("android.intent.extra.TEXT=I scored 1 in ", said);
        string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        Assert.Contains("android.intent.extra.STREAM=content://com.example.game.fileprovider/" + Path.GetFileName(png), said);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png)[..4]);
        Assert.Contains("endGameMenu", shown);
        Assert.DoesNotContain("shareMenu", shown);
        Assert.Equal("shown", Find<BannerWrapper>("adMob").bannerView.state);
    }

    [Fact]
    public void WithoutAdsTheEndMenuMovesItsButtons()
    {
        // removeAds saved before launch also hides the end menu's adsButton and moves its
        // secondButtons to x=-70.
        PlayerPrefs.SetInt("removeAds", 1);
        Start("classic");
        Miss();
        Assert.False(OnCamera<gameController>().adsButton.activeSelf);
        Assert.Equal(-70, OnCamera<gameController>().secondButtons.transform.localPosition.x);
    }
}
