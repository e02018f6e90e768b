/*
 * Drives the whole game through scripted taps, waits and screen dumps to check the main menu, tab
 * switching, back navigation, the stats and options screens, and a floating object's motion. Each
 * test builds a returning player's save with Play.Returning, optionally seeding prefs inside its
 * callback, then starts the game on that save with Play.Game and keeps driving the same running
 * game with Play.More. A screen dump lists each visible text as its object path, a pair of numbers
 * in parentheses and its text, one per line, with line breaks inside a text written as a backslash
 * and n. Menus.SaveProgress writes a standard pack's completion into the save before the game
 * starts.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Saved progress for a returning player.</summary>
public static class Menus
{
    /// <summary>Stores a standard pack's progress: each level's completion in order.</summary>
    public static void SaveProgress(string pack, params int[] levels)
    {
        // The pack is loaded from the game's resources so that the saver is built on that pack's
        // own layout, and the result is stored under the pack's name plus _data.
        PuzzlePack p = (PuzzlePack)PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/standardPuzzles/" + pack + ".bytes?savelocation=Resources");
        LevelGroupDataSaver saver = new LevelGroupDataSaver(p);
        // CopyTo fills levelCompletion from index 0 and leaves any later levels untouched; passing
        // more values than the array holds makes it throw.
        levels.CopyTo(saver.levelCompletion, 0);
        // Group completion is recomputed from the copied values before saving, so the stored
        // totals agree with the levels.
        saver.updateGroupCompletion();
        PlayerPrefsSerializer.Save(p.name + "_data", saver);
    }
}

public class MenusTest
{
    [Fact]
    public void MainMenuShowsDailyNoticeLastPackHintsAndUpdateNotesOnce()
    {
        // The callback runs while the returning save is being built, so the seven hints and the
        // first level's figure of 95 are in place before the game first starts.
        string data = Play.Returning(() =>
        {
            ObscuredPrefs.SetInt("hints", 7);
            Menus.SaveProgress("Vanilla_55_00_33", 95);
        });
        // Splitting on the level group's pack-name path puts the main menu dump in first[0] and
        // everything from the opened level group onward in first[1].
        string[] first = Play.Game(data, "wait 1", "screen", "tap loadLastPack", "wait 1", "screen").Split("LevelGroup/tx_packName");
        foreach (string line in new[] { "dailyTitle (100, 0): Daily Puzzle - Not Available", "dailyTime (100, 0): Please check for an app update",
            "packName (100, 0): Vanilla - <#FFFFFF7F>Learn the ropes", "packPct (100, 0): k", "packPctText (100, 0): 10% complete",
            "hintsRemaining (100, 0): 7 hints remain", "updateNotes/updateNotes_textBox (100, 0): Bug fixes" })
        {
            Assert.Contains("MainMenuManager/" + line, first[0]);
        }
        // first[1] begins right after the split text, so it must continue as the level group's own
        // title line for Vanilla, and no main menu entry may follow it.
        Assert.StartsWith(" (100, 0): Vanilla", first[1]);
        Assert.DoesNotContain("MainMenuManager", first[1]);
        // A second run on the same data must no longer show the update notes, so they appear only
        // once per save.
        Assert.DoesNotContain("updateNotes_textBox", Play.Game(data, "wait 1", "screen"));
    }

    [Fact]
    public void TabsSwitchMenusAndBackWalksOutOfAPuzzle()
    {
        // Starts the game and leaves it running; every Play.More below continues that same
        // session.
        Play.Game(Play.Returning(), "wait 1");
        Assert.Contains("PackListManager/sortTitle (100, 0): All Packs", Play.More("tap packs", "wait 1", "screen"));
        Assert.Contains("StatsManager/dailyStats (100, 0)", Play.More("tap stats", "wait 1", "screen"));
        Assert.Contains("OptionsManager/signIn (100, 0)", Play.More("tap options", "wait 1", "screen"));
        string home = Play.More("tap home", "wait 1", "screen");
        // From the level group a back-drag gesture returns to the main menu, and a back press
        // there would send the app to the background instead of leaving a screen.
        string dragged = Play.More("tap loadLastPack", "wait 1", "drag BackDrag 3 0", "wait 1", "back", "wait 1", "screen");
        Assert.Contains("the app would move to the background", dragged);
        // Opening a level and then its hints menu, one back press closes only the hints menu: the
        // puzzle stays open, with no menu text at (100, 0).
        string puzzle = Play.More("tap loadLastPack", "wait 1", "tap LevelBox(Clone)", "wait 1", "tap showHintsMenu", "wait 1", "back", "wait 1", "screen");
        // The next back leaves the puzzle for the level group, and the one after, taken inside the
        // loop, reaches the main menu.
        string level = Play.More("back", "wait 1", "screen");
        foreach (string s in new[] { home, dragged, Play.More("back", "wait 1", "screen") })
        {
            Assert.Contains("MainMenuManager/packName (100, 0)", s);
            // Neither the level group title nor the options sign-in may still be showing at (100,
            // ...) on these main menu dumps.
            Assert.DoesNotMatch(@"(LevelGroup/tx_packName|OptionsManager/signIn) \(100", s);
        }
        Assert.Contains("Vanilla - 1 of 5", puzzle);
        Assert.DoesNotContain("(100, 0)", puzzle);
        Assert.Contains("LevelGroup/tx_packName (100, 0): Vanilla", level);
    }

    [Fact]
    public void AFloatingObjectBobsAboutItsPlacedHeight()
    {
        // Reset clears any scene left by earlier tests; the second Reset, after y is read, leaves
        // nothing for later ones.
        EngineHost.Reset();
        EngineHost.StartScene();
        GameObject go = new GameObject("float");
        go.transform.localPosition = new Vector3(0, 3, 0);
        go.AddComponent<FloatingObject>();
        // After one second of simulated running the object may only have risen slightly from 3,
        // never sunk below it.
        EngineHost.Run(1);
        float y = go.transform.localPosition.y;
        EngineHost.Reset();
        Assert.InRange(y, 3f, 3.05f);
    }

    [Fact]
    public void StatsShowStreaksAndWithNoAdsTheDailyAndGeneralFigures()
    {
        // The streak carries on from a solved yesterday only; -1 marks a figure never recorded.
        Func<int, bool, string> stats = (yesterday, noAds) => Play.Game(Play.Returning(() =>
        {
            // Keys and values pair by index: streaks of 5 and 6, 3 daily solves of 4 attempts,
            // 3725 seconds of daily play, the day-1 totals of 4 solves, 600 seconds and 6
            // attempts, then the general totals.
            string[] keys = { "CurrentDailyStreak", "LongestDailyStreak", "TotalDailyPuzzlesSolved", "TotalDailyPuzzlesAttempted", "TotalDailyTimePlayed",
                "totalDailySolves_Day_1", "totalDailyTime_Day_1", "totalDailyAttempts_Day_1", "TotalTimePlayed", "TotalPuzzlesSolved", "solvedWithoutCore" };
            int[] values = { 5, 6, 3, 4, 3725, 4, 600, 6, 300, 5, 1 };
            for (int i = 0; i < keys.Length; i++)
            {
                ObscuredPrefs.SetInt(keys[i], values[i]);
            }
            ObscuredPrefs.SetBool("noAds", noAds);
            DailyHighscoreStorage scores = new DailyHighscoreStorage();
            // Yesterday's result is stored under yesterday's seed; with a score of 80 the saved
            // streak of 5 stands, with -50 the current streak shows 0.
            scores.submitScore(MyRandom.getDailySeed(1), yesterday);
            PlayerPrefsSerializer.Save("dailyHighscores", scores);
            // The two words in the all list give the first general figure, 2.
            StoredWordList all = new StoredWordList("all");
            all.add("BIRD");
            all.add("WIRE");
            all.save();
        }), "wait 1", "tap stats", "wait 1", "screen");
        // Without the no-ads flag only the two streak figures appear, and the general stats are
        // absent.
        string limited = stats(80, false);
        Assert.Contains("dailyStats (100, 0): 5\\n6\\n\n", limited);
        Assert.DoesNotContain("generalStats", limited);

        string full = stats(-50, true);
        // 3 solved of 4 attempted is 75%, and 3725 seconds are 1 hour, 2 minutes and 5 seconds.
        Assert.Contains("dailyStats (100, 0): 0\\n6\\n3\\n75%\\n1:02:05", full);
        // The day-1 figures show under day2: 600 seconds over 4 solves is 150 seconds, 2:30, and 4
        // solves of 6 attempts is 66.7%, rounded down to 66%.
        Assert.Contains("dailyR1/day2 (100, 0): 2:30", full);
        Assert.Contains("dailyR3/day2 (100, 0): 66%", full);
        Assert.Contains("dailyR2/day2 (100, 0): -", full);
        // General figures: 2 words, 300 seconds as 0:05:00, 5 puzzles solved and the
        // solvedWithoutCore value 1; the dash stands for a figure the save never set.
        Assert.Contains("generalStats (100, 0): 2\\n0:05:00\\n5\\n1\\n-\\n", full);
    }

    [Fact]
    public void OptionTogglesStoreTheirOptionAndTakeEffect()
    {
        // The notification list is static, so it is emptied first and only what this test
        // schedules is counted.
        EtceteraAndroid.scheduledNotifications.Clear();
        // Ten levels at 95 give the Vanilla pack a figure on every level, which the finished-pack
        // sort and the level times use further down.
        Play.Game(Play.Returning(() => Menus.SaveProgress("Vanilla_55_00_33", Enumerable.Repeat(95, 10).ToArray())),
            "wait 1", "tap options", "wait 1", "slider volumeSlider 0.3");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("volume"));
        // Moving the slider plays a sample sound, so the new volume can be heard.
        Assert.Equal("TumblerMove", AUDIO.AudioManager.audio.lastPlayed.name);
        // The palette toggle stays hidden for a save without the no-ads flag.
        Assert.False(Play.Find<Transform>("togglePalette").gameObject.activeInHierarchy);
        // Each entry pairs a toggle's object name with the suffix of the ObscuredPrefs key
        // options_<suffix> that the toggle must set to true.
        foreach (string t in new[] { "sortPacks:sortFinishedPacksToBottom", "conserveBattery:conserveBattery", "doubleTapDefine:doubleTapToDefine",
            "completedLevelTimes:showCompletedLevelTimes", "notifyDaily:notify" })
        {
            string[] names = t.Split(':');
            Play.More("tap " + names[0]);
            Assert.True(Play.Find<Toggle>(names[0]).isOn && ObscuredPrefs.GetBool("options_" + names[1]));
        }
        // Battery saving caps the frame rate at 30, and the daily notify option schedules exactly
        // one notification, which tapping the toggle again cancels.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal("A new Daily Puzzle awaits you!", EtceteraAndroid.scheduledNotifications.Single().title);
        Play.More("tap notifyDaily");
        Assert.Empty(EtceteraAndroid.scheduledNotifications);

        Play.More("tap someHaptics");
        // The haptics toggles act as a group: picking one clears the others, and the choice is
        // kept as index 1 in plain PlayerPrefs.
        Assert.Equal(new[] { false, true, false }, new[] { "noHaptics", "someHaptics", "lotsOfHaptics" }.Select(n => Play.Find<Toggle>(n).isOn));
        Assert.Equal(1, PlayerPrefs.GetInt("options_hapticsAmount"));

        // With finished packs sorted down, Vanilla moves to the fifth row of the shop.
        Assert.Contains("PuzzlePackInfo(Clone)#5/tx_packTitle (100, 0): Vanilla", Play.More("tap packs", "wait 1", "screen"));
        // With completed times shown, the first level's 95 seconds read as 1:35.
        Assert.Contains("LevelBox(Clone)#1/pctCompleteNumber (97.08, 0): 1:35", Play.More("tap home", "wait 1", "tap loadLastPack", "wait 1", "screen"));
    }

    [Fact]
    public void OptionActionsPaletteTutorialClearDataSignInMailAndFollow()
    {
        string data = Play.Returning(() => ObscuredPrefs.SetBool("noAds", true));
        // The puzzle is visited and left first; the options screen then shows the account as
        // signed in, and the dump is taken before the palette toggle is tapped.
        Assert.Contains("signIn (100, 0): Google Play Sign Out", Play.Game(data, "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone)", "wait 1",
            "back", "wait 1", "tap options", "wait 1", "screen", "tap togglePalette"));
        // The tap selects the second palette, and its tile colour must reach both the options
        // preview and the puzzle tiles still in the scene.
        Palette second = Play.Find<ColorPalette>("TypeShiftManager").palettes[1];
        Assert.Equal(1, ObscuredPrefs.GetInt("colorPalette"));
        Assert.Equal(second.tile, Play.Find<OptionsManager>("OptionsManager").normwatch.color);
        Assert.Equal(second.tile, EngineHost.AllObjects.Select(o => o.GetComponent<SafeWordsTile>()).First(t => t != null).background.color);

        // One sequence runs every action: the sign-in button signs out, the mail and follow
        // buttons log their targets, clear data wipes the save and the tutorial is replayed.
        string actions = Play.More("tap googlePlay", "wait 1", "screen", "tap supportEmail", "tap followTwitter", "tap clearData", "tap replayTutorial", "wait 1", "screen");
        Assert.Contains("signIn (100, 0): Google Play Sign In", actions);
        Assert.Contains("E-mail to support@puzzlestudio.example", actions);
        Assert.Contains("OpenURL: http://www.twitter.com/ExampleWordGame", actions);
        Assert.Contains("spell a word in the center row", actions);
        // A fresh run on the same data also opens on the tutorial, because the save was cleared.
        Assert.Contains("spell a word in the center row", Play.Game(data, "wait 1", "screen"));
    }
}
