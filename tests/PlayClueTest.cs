using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Clue puzzles (the free Cinnamon pack's Fruit Bowl) and hints, played through the host.</summary>
public class PlayClueTest
{
    static readonly string[] OpenFruitBowl = { "wait 1", "tap packs", "wait 1", "tap PuzzlePackInfo(Clone) 2", "wait 1", "tap LevelBox(Clone) 1", "wait 2" };
    static readonly string[] OpenVanilla = { "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone) 1", "wait 2" };

    // Column moves from the board as opened (centre row LRAON): one (column, rows up) per move.
    static readonly (int, float)[] Apple = { (0, 2.2f), (1, 1.1f), (2, 1.1f), (3, 2.2f), (4, 1.1f) };
    static readonly (int, float)[] GrapeFromApple = { (0, -1.1f), (1, -1.1f), (2, -1.1f), (3, -1.1f) };
    static readonly (int, float)[] Lemon = { (1, -1.1f), (2, -1.1f) };
    static readonly (int, float)[] PeachFromLemon = { (0, -1.1f), (2, 1.1f), (3, -1.1f), (4, -1.1f) };

    /// <summary>
    /// Slides the columns; the last one is let go a little short, so it settles (and the word is
    /// checked) after the pointer is put on clue line n. The clue text is at (-4, 8) on screen, one
    /// unit per line (the TMP stand-in's layout).
    /// </summary>
    static IEnumerable<string> Spell(int line, params (int col, float dy)[] moves)
    {
        for (int i = 0; i < moves.Length; i++)
        {
            float dy = i < moves.Length - 1 ? moves[i].dy : moves[i].dy * 0.9f;
            yield return "drag column" + moves[i].col + " 0 " + dy.ToString(CultureInfo.InvariantCulture);
        }
        yield return "point -4 " + (8 - line);
        yield return "wait 1";
    }

    static string[] Cmds(params object[] parts)
    {
        List<string> all = new List<string>();
        foreach (object p in parts)
        {
            if (p is string s)
            {
                all.Add(s);
            }
            else
            {
                all.AddRange((IEnumerable<string>)p);
            }
        }
        return all.ToArray();
    }

    [Fact]
    public void SolvedCluesAreStruckThroughSavedAndFinishThePuzzle()
    {
        string data = Play.PastTutorial();
        string first = Play.Game(data, Cmds(OpenFruitBowl, "tap closeClueTutorial", Spell(0, Apple), Spell(1, GrapeFromApple), "screen"));
        Assert.Matches(@"<s>1\. Keeps the doctor away</s></color>: <#\w+>APPLE", first);
        Assert.Matches(@"<s>2\. Grows in bunches on a vine</s></color>: <#\w+>GRAPE", first);
        Assert.Contains("\\n3. Sour yellow citrus<#00000000>: LEMON", first);
        Assert.Contains("tx_score (-1.09, 0): 2/4", first);

        string second = Play.Game(data, Cmds(OpenFruitBowl, "screen", Spell(2, Lemon), Spell(3, PeachFromLemon), "wait 2", "screen"));
        Assert.Contains("tx_score (-1.09, 0): 2/4", second);
        Assert.Matches(@"<s>4\. Fuzzy stone fruit</s></color>: <#\w+>PEACH", second);
        Assert.Contains("levelOverInfo (0, 0.37): Puzzle complete!", second);
        Assert.Contains("tx_score (-1.09, 0): 4/4", second);

        // Next goes on to the pack's next puzzle, with an interstitial between pack puzzles.
        Heyzap.HZInterstitialAd.TestMakeAvailable();
        KHD.FlurryAnalytics.LoggedEvents.Clear();
        Assert.Contains("Animals", Play.More("tap unlockPuzzleAnimation", "wait 3", "screen"));
        Assert.Contains("Show Interstitial", KHD.FlurryAnalytics.LoggedEvents);
    }

    [Fact]
    public void ClueMatchesOnlyThePointersLineAndItsNeighbours()
    {
        string output = Play.Game(Play.PastTutorial(), Cmds(OpenFruitBowl, "tap closeClueTutorial",
            Spell(0, Lemon), "screen", "drag column2 0 1.1", Spell(3, (2, -1.1f)), "screen"));
        Assert.Contains("\\n3. Sour yellow citrus<#00000000>: LEMON", output);
        Assert.Contains("<s>3. Sour yellow citrus</s>", output);
        Assert.Contains("tx_score (-1.09, 0): 1/4", output);
        Play.More("back", "wait 1", "tap options", "wait 1", "tap replayTutorial", "wait 1");
        Assert.Equal(0.82f, Play.Find<TypeShiftPuzzleManager>().puzzleCamera.ZoomFactor);
    }

    [Fact]
    public void HintsRunOutAtZeroAndOpenTheHelpInCluePuzzles()
    {
        List<string> cmds = new List<string>(OpenVanilla) { "tap getHint", "wait 1", "screen" };
        // Vanilla 1 to 3 each take three hints to solve; the tenth hint is spent on Vanilla 4.
        for (int i = 2; i <= 11; i++)
        {
            cmds.AddRange(new[] { "tap getHint", "wait 1" });
            if (i % 3 == 0 && i < 10)
            {
                cmds.AddRange(new[] { "tap unlockPuzzleAnimation", "wait 3" });
            }
        }
        cmds.Add("screen");
        string data = Play.PastTutorial();
        string hints = Play.Game(data, cmds.ToArray());
        Assert.Contains("tx_hints (0, 0): 9", hints);
        Assert.Contains("Vanilla - 4 of 5", hints);
        Assert.Contains("videoIcon (0, 0): <#FFFFFF33>D", hints);
        Assert.Contains("hintText (0, 0): <#FFFFFF33>HINT", hints);
        // The eleventh hint moved nothing: GROVE (found with the tenth) is still on the centre row.
        Assert.Contains("column0/Tile(Clone)#1/letter_hilight (0, 0): G", hints);

        string clue = Play.Game(data, Cmds(OpenFruitBowl, "tap closeClueTutorial", "tap getHint", "tap closeClueTutorial", "tap closeClueTutorial"));
        Assert.Single(Regex.Matches(clue, "no active object closeClueTutorial"));
    }

    [Fact]
    public void HintMovesOneColumnTowardsAnUnsolvedCoreWord()
    {
        // PRANT: the first hint finds GRANT; the second turns column 0 back to P, towards PLANT.
        string output = Play.Game(Play.PastTutorial(), Cmds(OpenVanilla, "tap getHint", "wait 1", "tap getHint", "wait 1", "screen"));
        Assert.Contains("column0/Tile(Clone)#2/letter (0, 0.09): P", output);
        Assert.Contains("column1/Tile(Clone)#2/letter (1.1, 0.09): R", output);
        Assert.Contains("tx_score (-1.66, 0): 5/7", output);
    }
}
