/*
 * Checks the parts of the game that talk to outside services, using their test doubles: hint
 * purchases and rewarded ads, pausing, resume, downloaded settings that pace interstitial ads, the
 * more-games page and the review prompt. The ad doubles and the WWW host map are static, so the
 * constructor clears them before every test. Serve stands up a one-shot local HTTP server for a
 * mapped host name, and AdAfterPuzzle reports whether the pacing used up an available
 * interstitial. Session.SolvePuzzle plays the open puzzle by dragging columns, so tests can finish
 * levels as a player would.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using Prime31;
using UnityEngine;
using Xunit;

static class Session
{
    /// <summary>Slides the columns, as a player would, to spell each core word of the open puzzle.</summary>
    public static void SolvePuzzle()
    {
        TypeShiftPuzzleManager pm = Play.Find<TypeShiftPuzzleManager>();
        foreach (string word in pm.theWords)
        {
            for (int i = 0; i < word.Length; i++)
            {
                // Each core word is spelled one letter per column, so tumbler i must hold a tile
                // with the word's i-th letter; First throws if it does not.
                SafeWordsTile tile = pm.tumblers[i].tiles.First(t => t.getLetter() == word[i].ToString());
                // The drag distance is how far that tile sits from the check row's height, and
                // tiles already within 0.1 of it are left alone.
                float dy = pm.checkPosition.position.y - tile.transform.position.y;
                if (Mathf.Abs(dy) > 0.1f)
                {
                    // Invariant culture keeps a dot as the decimal mark in the command under any
                    // locale, and the half-second wait lets the column settle before the next
                    // tile's position is read.
                    Play.More(string.Format(CultureInfo.InvariantCulture, "drag column{0} 0 {1:0.###}", i, dy), "wait 0.5");
                }
            }
        }
    }
}

public class ServicesTest
{
    public ServicesTest()
    {
        HeyzapAds.TestReset();
        WWW.hostMap.Clear();
    }

    [Fact]
    public void HintsMenuShowsPricesRefusesUnpaidBuysAndAWatchedAdGivesFiveHints()
    {
        // The price table is static, so the finally block removes this entry; the 300-hint item
        // has no price and shows a bare $.
        GoogleIAB.testPrices["25hints"] = "$0.99";
        try
        {
            string menu = Play.Game(Play.Returning(), "wait 1", "tap showHintsMenu", "wait 1", "screen");
            Assert.Contains("hintInfo (100, 0): 10 hints remain", menu);
            Assert.Contains("buy25Hints (100, 0): Buy <#59CDC6>25 Hints</color> for $0.99\n", menu);
            Assert.Contains("buy300Hints (100, 0): Buy <#59CDC6>300 Hints</color> for $\n", menu);
            Assert.Contains("loadingText (100, 0): Loading video...", menu);
            // Neither an unpaid purchase nor the ad button with no video loaded adds any hints, so
            // the count stays at 10.
            string refused = Play.More("tap buy25Hints", "wait 1", "tap adButton", "wait 1", "screen");
            Assert.Contains("hintInfo (100, 0): 10 hints remain", refused);

            HZIncentivizedAd.TestMakeAvailable();
            Assert.DoesNotContain("Loading video", Play.More("screen"));
            // Watching the ad gives 5 hints, taking the count from 10 to 15, and uses the ad up,
            // so the loading text comes back.
            string after = Play.More("tap adButton", "wait 1", "screen");
            Assert.Contains("hintInfo (100, 0): 15 hints remain", after);
            Assert.Contains("Loading video...", after);
        }
        finally
        {
            GoogleIAB.testPrices.Remove("25hints");
        }
    }

    [Fact]
    public void PauseDuringAPuzzleShowsThePauseScreenAndStopsTheClock()
    {
        Play.Game(Play.Returning(), "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone)", "wait 1");
        // After a 60-second pause, resuming shows the pause screen.
        Assert.Contains("pausedText (0, 0.37): Paused", Play.More("pause", "wait 60", "resume", "screen"));
        Assert.Contains("pausedText (0, 15): Paused", Play.More("tap unpause", "wait 30", "screen"));
        // A pause with no wait before the resume still brings the pause screen back.
        Assert.Contains("pausedText (0, 0.37): Paused", Play.More("pause", "resume", "screen"));
        Play.More("tap unpause", "wait 1");
        Session.SolvePuzzle();
        string results = Play.More("wait 3", "screen");
        // The level time must land between 30 and 59 seconds: the 30-second wait and the solving
        // count towards it, while the 60 seconds spent paused do not.
        Assert.Matches("levelOverInfo .*Time: 0:[3-5][0-9]", results);
    }

    [Fact]
    public void ResumeRefreshesTheOpenMenuAndTheStreak()
    {
        Play.Game(Play.Returning(), "wait 1", "tap stats", "wait 1");
        // The streak is changed while the game is running; reopening stats shows the new value,
        // but pause and resume recalculate it, and it comes out as 0.
        ObscuredPrefs.SetInt("CurrentDailyStreak", 4);
        Assert.Contains("dailyStats (100, 0): 4\\n", Play.More("tap home", "wait 1", "tap stats", "wait 1", "screen"));
        Assert.Contains("dailyStats (100, 0): 0\\n", Play.More("pause", "resume", "screen"));
    }

    static string Serve(string text)
    {
        // Binding to port 0 lets the system pick a free port, which is read and then released so
        // the HttpListener can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // The background task answers exactly one request with the given text and then stops the
        // listener.
        Task.Run(() =>
        {
            HttpListenerContext c = listener.GetContext();
            byte[] body = Encoding.UTF8.GetBytes(text);
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
            listener.Stop();
        });
        return "http://127.0.0.1:" + port;
    }

    /// <summary>Makes an interstitial available and reports whether the game's pacing shows it after a puzzle of that many seconds.</summary>
    static bool AdAfterPuzzle(float seconds)
    {
        // A ready ad is offered to ShowInterstitial; if the ad is shown it is no longer available,
        // and that is the answer returned.
        HZInterstitialAd.TestMakeAvailable();
        Play.Find<AdManager>().ShowInterstitial(seconds);
        return !HZInterstitialAd.IsAvailable();
    }

    [Fact]
    public void StartUpDownloadsSettingsThatPaceAdsSignsInLoadsTheStore()
    {
        // The download offers minPuzzles=1 while the save holds minPuzzles=9, so the stored string
        // shows whether the download arrived.
        WWW.hostMap["settings.example"] = Serve("minPuzzles=1");
        string data = Play.Returning(() =>
        {
            ObscuredPrefs.SetString("serverSettings", "minPuzzles=9");
            ObscuredPrefs.SetInt("puzzlesSinceLastAd", 0);
            ObscuredPrefs.SetFloat("timePlayedSinceLastAd", 0);
        });
        // Starting the game must open exactly one news-client session.
        int sessions = NoodleNewsClient.Sessions;
        Play.Game(data, "wait 0.1");
        Assert.Equal(sessions + 1, NoodleNewsClient.Sessions);
        // Waits for the background download: up to 100 rounds of 20 ms real sleep plus 0.1 s of
        // game time, stopping as soon as the setting changes.
        for (int i = 0; i < 100 && ObscuredPrefs.GetString("serverSettings") == "minPuzzles=9"; i++)
        {
            Thread.Sleep(20);
            Play.More("wait 0.1");
        }
        Assert.Equal("minPuzzles=1", ObscuredPrefs.GetString("serverSettings"));
        // With the downloaded settings and both counters starting at zero, the first puzzle brings
        // no ad and the second one does.
        Assert.False(AdAfterPuzzle(200));
        Assert.True(AdAfterPuzzle(1));
        Assert.Contains("Google Play Sign Out", Play.More("tap options", "wait 1", "screen"));
        Assert.True(Play.Find<StoreKitManager>().storeLoaded());
    }

    [Fact]
    public void UnreachableDownloadKeepsTheSavedSettings()
    {
        // No host is mapped here, so the download fails and the saved string stays; getInt reads 2
        // from it instead of the default 4.
        Play.Game(Play.Returning(() => ObscuredPrefs.SetString("serverSettings", "minPuzzles=2")), "wait 1");
        Assert.Equal("minPuzzles=2", ObscuredPrefs.GetString("serverSettings"));
        Assert.Equal(2, Play.Find<ServerSettingsManager>().getInt("minPuzzles", 4));
    }

    [Fact]
    public void AdWaitsForTheMinimumPuzzleCountThenShows()
    {
        Play.Game(Play.Returning(() =>
        {
            ObscuredPrefs.SetInt("puzzlesSinceLastAd", 2);
            ObscuredPrefs.SetFloat("timePlayedSinceLastAd", 100);
        }), "wait 1");
        // Starting from 2 puzzles and 100 seconds, three 30-second puzzles are played: the ad
        // shows on the third, and then both counters restart at 0.
        Assert.False(AdAfterPuzzle(30));
        Assert.False(AdAfterPuzzle(30));
        Assert.True(AdAfterPuzzle(30));
        Assert.Equal(0, ObscuredPrefs.GetInt("puzzlesSinceLastAd", -1));
        Assert.Equal(0f, ObscuredPrefs.GetFloat("timePlayedSinceLastAd", -1));
    }

    [Fact]
    public void FromZeroTimeMinWaitIsNotEnoughUntilTimeHasBuilt()
    {
        Play.Game(Play.Returning(() =>
        {
            ObscuredPrefs.SetInt("puzzlesSinceLastAd", 4);
            ObscuredPrefs.SetFloat("timePlayedSinceLastAd", 0);
        }), "wait 1");
        // Starting from 4 puzzles and no time, 119 seconds are not enough; one more second, 120 in
        // all, shows the ad.
        Assert.False(AdAfterPuzzle(119));
        Assert.True(AdAfterPuzzle(1));
    }

    [Fact]
    public void NoAdsWithAdsRemovedButTimeStillCounts()
    {
        Play.Game(Play.Returning(() => ObscuredPrefs.SetBool("noAds", true)), "wait 1");
        Assert.False(AdAfterPuzzle(500));
        // With ads removed nothing shows, but the 500 seconds are still added to the saved total,
        // giving 560.
        Assert.Equal(560f, ObscuredPrefs.GetFloat("timePlayedSinceLastAd", -1));
    }

    [Fact]
    public void MoreGamesOpensTheNewsPageAndTheTenthTapOpensTheAdTestSuite()
    {
        Assert.Contains("More games:", Play.Game(Play.Returning(), "wait 1", "tap moreGames"));
        // Nine taps on the tap object change nothing visible, and the tenth opens the test suite.
        Assert.DoesNotContain("test suite", Play.More(Enumerable.Repeat("tap tap", 9).ToArray()));
        Assert.Contains("test suite", Play.More("tap tap"));
    }

    [Fact]
    public void ReviewIsAskedWhenTheFifthPuzzleIsSolved()
    {
        Play.Game(Play.Returning(), "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone)", "wait 1");
        // After each solve the test waits, taps the unlock animation and searches the log for the
        // prompt; only the fifth solve may raise it.
        bool[] asked = new bool[5];
        for (int n = 0; n < 5; n++)
        {
            Session.SolvePuzzle();
            asked[n] = Play.More("wait 3", "tap unlockPuzzleAnimation", "wait 3").Contains("Review prompt");
        }
        Assert.Equal(5, ObscuredPrefs.GetInt("TotalPuzzlesSolved", 0));
        Assert.Equal(new[] { false, false, false, false, true }, asked);
    }
}
