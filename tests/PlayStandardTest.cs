using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Standard puzzles of the starter pack and the level menu, played through the host. Tiles are
/// read top to bottom: dragging a column down by one spacing brings the tile above to the centre row.
/// </summary>
public class PlayStandardTest
{
    static string[] AfterTutorial(params string[] commands)
    {
        return Play.Tutorial.Concat(commands).ToArray();
    }

    /// <summary>Each part must appear, each after the one before.</summary>
    static void InOrder(string output, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            int i = output.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(i >= 0, "not found (in order): " + part + "\n" + output);
            at = i + part.Length;
        }
    }

    [Fact]
    public void PuzzleFromTheLevelMenuSolvesGoesOnAndResumesAfterRestart()
    {
        string data = Play.NewDataFolder();
        // Level 4 (BRAVE GRAVE GROVE), then next opens level 5 where SMART is found after 10 s.
        string first = Play.Game(data, AfterTutorial("back", "wait 2", "tap LevelBox(Clone) 4", "wait 2",
            "drag column2 0 -1.1", "wait 1", "screen",
            "drag column0 0 -1.1", "wait 1", "drag column2 0 1.1", "wait 3", "screen",
            "tap unlockPuzzleAnimation", "wait 13", "drag column4 0 -1.1", "wait 1", "back", "wait 2", "screen"));
        Assert.DoesNotContain("error:", first);
        InOrder(first, "): 5/7", "Vanilla - 4 of 5",
            "Puzzle complete!", "Time: 0:0", "Core Words", "BRAVE", "GRAVE", "GROVE", "You found 3 new words!", "): 7/7",
            "Vanilla - 5 of 5", "#4/pctCompleteNumber (101.46, 0): ‡", "#5/pctCompleteNumber (102.92, 0): 71%");

        // Restarted: the level keeps its green tiles, found word and time; STARK alone finishes it.
        string second = Play.Game(data, "wait 1", "tap loadLastPack", "wait 2", "tap LevelBox(Clone) 5", "wait 2", "screen",
            "drag column1 0 -1.1", "wait 3", "screen", "tap unlockPuzzleAnimation", "wait 3", "screen", "back", "wait 2", "screen");
        InOrder(second, "): 5/7", "Vanilla - 5 of 5",
            "Time: 0:1", "<#F8E34F>SMART</color>", "<#F8E34F>STARK</color>", "<#FFFFFF55>START", "): 7/7",
            "#5/pctCompleteNumber (102.92, 0): ‡", "packPctText (100, 0): 20% complete");
    }

    [Fact]
    public void LevelMenuShowsStatesPagesAndLevelTimes()
    {
        string data = Play.NewDataFolder();
        // Puzzle 1 solved (PLANT, GRANT), puzzle 2 part done (HEART).
        string output = Play.Game(data, AfterTutorial(
            "drag column1 0 -1.1", "wait 1", "drag column0 0 -1.1", "wait 1", "drag column1 0 1.1", "wait 3",
            "tap unlockPuzzleAnimation", "wait 3", "drag column0 0 -1.1", "wait 1", "tap back 2", "wait 2", "screen",
            "tap nextPage", "wait 1", "screen", "tap previousPage", "wait 1", "screen",
            "back", "wait 1", "tap options", "wait 1", "tap completedLevelTimes", "tap home", "wait 1",
            "tap loadLastPack", "wait 1", "screen", "back", "wait 1", "screen"));
        Assert.DoesNotContain("error:", output);
        InOrder(output, "tx_packName (100, 0): Vanilla", "tx_packDescription (100, 0): Learn the ropes",
            "tx_pageName (100, 1.46): First Steps", "Page</color> 1 / 2",
            "#1/pctCompleteNumber (97.08, 0): ‡", "#2/pctCompleteNumber (98.54, 0): 71%", "#3/prePlayInfo (100, 0): 3",
            "Moving On", "Page</color> 2 / 2", "#1/prePlayInfo (97.08, 0): 6", "#5/prePlayInfo (102.92, 0): 10",
            "First Steps", "Page</color> 1 / 2", "#1/pctCompleteNumber (97.08, 0): ‡",
            "#1/pctCompleteNumber (97.08, 0): 0:0", "#2/pctCompleteNumber (98.54, 0): 71%");
        string last = output.Substring(output.LastIndexOf("#5/prePlayInfo", StringComparison.Ordinal));
        last = last.Substring(last.IndexOf('\n'));
        Assert.DoesNotContain("LevelGroup/", last);
        Assert.Contains("MainMenuManager/packPctText (100, 0): 17% complete", last);
    }

    [Fact]
    public void AWordAddsOnlyItsNewTilesAndAFoundWordAddsNothing()
    {
        // PLANT (5 tiles), PRANT (no word), PLANT again, GLANT (no word), GRANT (G and R new).
        string output = Play.Game(Play.NewDataFolder(), AfterTutorial(
            "drag column1 0 -1.1", "wait 1", "screen", "drag column1 0 1.1", "wait 1", "drag column1 0 -1.1", "wait 1", "screen",
            "drag column0 0 -1.1", "wait 1", "screen", "drag column1 0 1.1", "wait 3", "screen"));
        InOrder(output, "): 5/7", "): 5/7", "): 5/7", "Puzzle complete!", "): 7/7");
    }

    [Fact]
    public void SavedProgressFilesRestoreTilesWordsAndTime()
    {
        string data = Play.NewDataFolder();
        // Seconds, then one mark per tile, column by column, top tile first: G P | L R | A | N | T.
        File.WriteAllText(Path.Combine(data, "Vanilla_0"), "100.5,0^1^1^0^1^1^1^");
        File.WriteAllText(Path.Combine(data, "Vanilla_0_words"), "PLANT");
        // A save whose tile count does not match the puzzle is ignored.
        File.WriteAllText(Path.Combine(data, "Vanilla_1"), "50,1^1^");
        string output = Play.Game(data, AfterTutorial("screen",
            "drag column0 0 -1.1", "wait 1", "drag column1 0 1.1", "wait 3", "screen", "tap unlockPuzzleAnimation", "wait 3", "screen"));
        InOrder(output, "): 5/7", "Vanilla - 1 of 5",
            "Time: 1:4", "<#F8E34F>PLANT</color>", "<#F8E34F>GRANT</color>", "): 7/7",
            "): 0/7", "Vanilla - 2 of 5");
        Assert.False(File.Exists(Path.Combine(data, "Vanilla_0")));
    }

    [Fact]
    public void ProgressAndTimeSurviveARestartWhereTheDecimalMarkIsAComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            string data = Play.NewDataFolder();
            Play.Game(data, AfterTutorial("drag column1 0 -1.1", "wait 1"));
            string output = Play.Game(data, "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone)", "wait 2", "screen",
                "drag column0 0 -1.1", "wait 1", "drag column1 0 1.1", "wait 3", "screen");
            InOrder(output, "): 5/7", "Time: 0:0", "): 7/7");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TilesOfEqualUsefulnessCompareEqual()
    {
        SafeWordsTile a = new UnityEngine.GameObject("a").AddComponent<SafeWordsTile>();
        Assert.Equal(0, a.CompareTo(new UnityEngine.GameObject("b").AddComponent<SafeWordsTile>()));
    }

    [Fact]
    public void NextSkipsSolvedLevelsButNotHalfDoneOnes()
    {
        // Level 2 solved in 30 s, level 3 40% done: next after level 1 opens level 3.
        string data = Play.Returning(() => Menus.SaveProgress("Vanilla_55_00_33", 0, 30, -40));
        string output = Play.Game(data, "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone) 1", "wait 2",
            "drag column1 0 -1.1", "wait 1", "drag column0 0 -1.1", "wait 1", "drag column1 0 1.1", "wait 3", "screen",
            "tap unlockPuzzleAnimation", "wait 3", "screen");
        InOrder(output, "): 7/7", "Vanilla - 3 of 5");
    }
}
