/*
 * Runs each content tool end to end inside a throwaway project and checks what it writes:
 * generated packs, series output, puzzles from a word list, word endings, a shuffled grid, a
 * standalone player for working puzzles, and daily screenshot text. Sandbox builds the project,
 * points the game's data path, persistent path and working directory into it, and undoes all of
 * that on dispose, which is why every test opens it with using. Run passes the tool's arguments
 * before a | marker and the scripted commands after it. AssertConsistent holds the checks that
 * every exported puzzle must pass, against the master lexicon and the project's bad-word list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// The tools, each run as its user runs it, in a project folder of its own: p/src (dataPath, its
/// Resources linked to the real ones), p/badwords.txt (the working directory), data/ the data folder.
/// </summary>
public class ToolsTest
{
    sealed class Sandbox : IDisposable
    {
        public readonly string Root, Project, Data, Resources;
        readonly string cwd = Directory.GetCurrentDirectory();

        public Sandbox()
        {
            // dataPath is cleared before it is read, so the Resources path is not built from a
            // previous sandbox's project.
            Application.dataPath = null;
            string real = Path.Combine(Application.dataPath, "Resources");
            Root = Play.NewDataFolder();
            Project = Path.Combine(Root, "p");
            Data = Path.Combine(Root, "data");
            Resources = Path.Combine(Project, "src", "Resources");
            // PuzzlePacks is a real folder whose entries are linked one by one, while every other
            // Resources entry is linked whole, so tests can add folders inside PuzzlePacks within
            // the sandbox.
            Directory.CreateDirectory(Path.Combine(Resources, "PuzzlePacks"));
            Link(real, Resources, "PuzzlePacks");
            Link(Path.Combine(real, "PuzzlePacks"), Path.Combine(Resources, "PuzzlePacks"), null);
            File.Copy(Path.Combine(real, "..", "..", "badwords.txt"), Path.Combine(Project, "badwords.txt"));
            // From here on, relative names such as badwords.txt and the tests' input lists resolve
            // inside the project.
            Directory.SetCurrentDirectory(Project);
            Application.dataPath = Path.Combine(Project, "src");
            Application.persistentDataPath = Data;
        }

        static void Link(string from, string to, string skip)
        {
            // skip names one entry to leave out, and null leaves nothing out.
            foreach (string e in Directory.GetFileSystemEntries(from).Where(e => Path.GetFileName(e) != skip))
            {
                string dest = Path.Combine(to, Path.GetFileName(e));
                if (Directory.Exists(e)) Directory.CreateSymbolicLink(dest, e);
                else File.CreateSymbolicLink(dest, e);
            }
        }

        public string Run(params string[] argsThenCommands)
        {
            // Arguments before the | go to the tool with --data added, and the rest are commands;
            // without a |, IndexOf gives -1, so every item becomes a command and only --data is
            // passed.
            int split = Array.IndexOf(argsThenCommands, "|");
            string[] args = argsThenCommands.Take(split).Append("--data=" + Data).ToArray();
            return Play.Run(args, argsThenCommands.Skip(split + 1).ToArray());
        }

        public List<StoredPuzzles.CompressedPuzzle> Saved(string name)
        {
            // The existence check comes first, so a missing export fails with its name.
            Assert.True(File.Exists(Path.Combine(Data, "PuzzlePacks/standardPuzzles", name + ".bytes")), name);
            return ((StoredPuzzles)PlayerPrefsSerializer.LoadFileES<StoredPuzzles>("PuzzlePacks/standardPuzzles/" + name + ".bytes")).puzzles;
        }

        public void Dispose()
        {
            // The working directory is restored before the delete, so the process is not sitting
            // inside the folder being removed.
            Directory.SetCurrentDirectory(cwd);
            Application.dataPath = null;
            Directory.Delete(Root, true); // removes the links, not what they point at
        }
    }

    /// <summary>
    /// Loaded once for the class and shared by every test as the list of real words.
    /// </summary>
    static readonly Lexicon Master = Lexicon.LoadLexicon("mw_english");

    static string Row(StoredPuzzles.CompressedPuzzle p, int r)
    {
        return new string(Enumerable.Range(0, p.xLen).Select(c => p.puzzle[c, r]).ToArray());
    }

    /// <summary>
    /// Counts the positions where a and b have the same letter; b must be at least as long as a.
    /// </summary>
    static int Shared(string a, string b)
    {
        return Enumerable.Range(0, a.Length).Count(i => a[i] == b[i]);
    }

    // The export holds a consistent puzzle: every core and found word spelled one letter a column,
    // found words real and clean, no starting row a word.
    static void AssertConsistent(StoredPuzzles.CompressedPuzzle p, int seeds)
    {
        // Each seed word is one core word and one grid row.
        Assert.Equal(seeds, p.coreWords.Length);
        Assert.Equal(seeds, p.yLen);
        HashSet<string> bad = new HashSet<string>(File.ReadAllLines("badwords.txt"));
        foreach (string w in p.coreWords.Concat(p.allWords))
        {
            Assert.Equal(p.xLen, w.Length);
            for (int c = 0; c < p.xLen; c++)
            {
                // Every letter of a word must appear somewhere in its own column of the grid.
                Assert.Contains(w[c], Enumerable.Range(0, p.yLen).Select(r => p.puzzle[c, r]));
            }
            Assert.True(Master.CheckWord(w), w);
            Assert.DoesNotContain(w.ToLower(), bad);
        }
        Assert.Subset(new HashSet<string>(p.allWords), new HashSet<string>(p.coreWords));
        var rows = Enumerable.Range(0, p.yLen).Select(r => Row(p, r)).ToList();
        // Only grids with no * padding are checked, and none of their rows may be a word.
        if (!rows.Any(r => r.Contains('*')))
        {
            Assert.DoesNotContain(rows, Master.CheckWord);
        }
    }

    [Fact]
    public void PuzzleGeneratorSavesGradedPuzzlesUnderItsRules()
    {
        using Sandbox s = new Sandbox();
        // Three difficulties give three core words, and with uniform=true no two of them may share
        // a letter in the same position.
        s.Run("PuzzleGenerator", "wordLength=5", "difficulty=0,4,9", "puzzleAmount=4", "filename=gen", "uniform=true", "|", "wait 2");
        // grades[i] is the word list for the i-th difficulty, and the i-th core word must come
        // from it.
        var grades = new[] { "english-words-10", "english-words-50", "english-words-95" }.Select(n => Lexicon.LoadLexicon(n).ChooseWordsOfSize(5)).ToArray();
        List<StoredPuzzles.CompressedPuzzle> uniform = s.Saved("gen");
        Assert.Equal(4, uniform.Count);
        foreach (var p in uniform)
        {
            AssertConsistent(p, 3);
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains(p.coreWords[i], grades[i]);
                for (int j = 0; j < i; j++) Assert.Equal(0, Shared(p.coreWords[i], p.coreWords[j]));
            }
        }
        // Without uniform, core words may share letters in the same place, but no more than 3 of
        // their 6.
        s.Run("PuzzleGenerator", "wordLength=6", "difficulty=0,0,0,0", "puzzleAmount=5", "filename=mixed", "|", "wait 2");
        foreach (var p in s.Saved("mixed"))
        {
            AssertConsistent(p, 4);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < i; j++) Assert.True(Shared(p.coreWords[i], p.coreWords[j]) <= 3);
        }
        // the overlap rules at their edges
        object gen = RuntimeHelpers.GetUninitializedObject(typeof(PuzzleGenerator));
        // GetUninitializedObject skips the constructor, and the private rules are reached by
        // reflection.
        Func<string, string, string, bool> rule = (m, a, b) => (bool)typeof(PuzzleGenerator).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gen, new object[] { a, b });
        // GRAPE and GROPE share G, R, P and E in place, 4 of 5 letters and so over half; GRAPE and
        // GROWN share only G and R, 2 of 5.
        Assert.True(rule("overFiftyPctOverlap", "GRAPE", "GROPE"));
        Assert.False(rule("overFiftyPctOverlap", "GRAPE", "GROWN"));
        // MELOE shares the final E with GRAPE, while MELON shares no letter in the same place.
        Assert.True(rule("anyOverlap", "GRAPE", "MELOE"));
        Assert.False(rule("anyOverlap", "GRAPE", "MELON"));
    }

    [Fact]
    public void PuzzleGeneratorSeriesWalksOnThroughTheStartFile()
    {
        using Sandbox s = new Sandbox();
        // The start file is read from the project folder, and after the run it must hold a new
        // position for a later run to go on from.
        File.WriteAllText("generator_start.txt", "y\n5\n000");
        s.Run("PuzzleGenerator", "puzzleAmount=1", "exportSeries=true", "|", "wait 0.4");
        // The run saves one puzzle each under u5_000, u5_111 and u5_222, the last with 3 core
        // words.
        Assert.Single(s.Saved("u5_000"));
        Assert.Single(s.Saved("u5_111"));
        Assert.Equal(3, s.Saved("u5_222")[0].coreWords.Length);
        Assert.NotEqual("y\n5\n000", File.ReadAllText("generator_start.txt"));
    }

    [Fact]
    public void TextAssetGeneratorUsesTheListAndRejectsBadWords()
    {
        using Sandbox s = new Sandbox();
        File.WriteAllText("fruit.txt", "apple\ngrape\nlemon\nmelon\npeach\nmango\nberry\nchard\n");
        // Overwriting the copied bad-word list means LEMON, although it is in the fruit list, must
        // never appear in a puzzle.
        File.WriteAllText("badwords.txt", "lemon\n");
        string screen = s.Run("TextAssetPuzzleGenerator", "textList=fruit.txt", "numWords=2", "wordLength=5", "numToGenerate=6", "|", "wait 1", "screen");
        Assert.Contains("Seed Words:", screen);
        var list = File.ReadAllLines("fruit.txt").Select(w => w.ToUpper()).ToList();
        List<StoredPuzzles.CompressedPuzzle> saved = s.Saved("5_fruit");
        Assert.Equal(6, saved.Count);
        foreach (var p in saved)
        {
            AssertConsistent(p, 2);
            // Core words must come from the list, compared in upper case.
            Assert.Subset(new HashSet<string>(list), new HashSet<string>(p.coreWords));
            Assert.DoesNotContain("LEMON", p.allWords);
        }
        // the last puzzle shown is the last one saved
        Assert.Contains("Seed Words:\\n" + string.Join("\\n", saved.Last().coreWords) + "\\n", screen);
        // The additional-words line gives the count before the words themselves.
        Assert.Contains("Additional Words: " + saved.Last().allWords.Length + "\\n" + string.Join("\\n", saved.Last().allWords) + "\\n", screen);
    }

    [Fact]
    public void KidListBuilderWritesEachWordsEndings()
    {
        using Sandbox s = new Sandbox();
        // The list mixes \r\n and \n line endings with a blank line, and the output must have one
        // row per word with no carriage returns.
        File.WriteAllText("kids.txt", "jump\r\nrun\n\npony\r\n");
        s.Run("KidListBuilder", "kidsList=kids.txt", "|", "wait 0.1");
        string[] rows = File.ReadAllLines(Path.Combine(s.Project, "kidListEndings.csv"));
        // Each row holds the word and twelve ending slots, with N/A wherever the builder writes no
        // form.
        Assert.Equal("jump,jumps,jumping,jumped,jumper,jumpers,N/A,N/A,N/A,N/A,N/A,N/A,N/A", rows[0]);
        Assert.Equal("run,runs,N/A,N/A,N/A,N/A,N/A,N/A,running,N/A,runner,runners,N/A", rows[1]);
        Assert.Equal("pony,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,ponies", rows[2]);
        Assert.Equal(3, rows.Length);
    }

    [Fact]
    public void WordShufflerCopiesTheShuffledGrid()
    {
        using Sandbox s = new Sandbox();
        string[] words = { "APPLE", "GRAPE", "LEMON", "PEACH" };
        // The four 5-letter words make a 5x4 grid that is copied to the clipboard.
        string output = s.Run("WordShuffler", "words=" + string.Join(" ", words), "|", "wait 0.1");
        Assert.Contains("Clipboard: 5x4x", output);
        string[] lines = TextEditor.clipboard.Split('\n');
        Assert.Equal("/////////", lines[1]);
        for (int c = 0; c < 5; c++)
        {
            // Each column, with its * padding dropped, holds exactly the distinct letters the
            // words have at that position; column 4 holds E, H and N from APPLE, GRAPE, LEMON and
            // PEACH.
            var column = lines.Skip(2).Select(l => l[c]).Where(ch => ch != '*').OrderBy(ch => ch);
            Assert.Equal(words.Select(w => w[c]).Distinct().OrderBy(ch => ch), column);
        }
    }

    [Fact]
    public void StandalonePuzzleManagerPlaysTheWorkingPuzzles()
    {
        using Sandbox s = new Sandbox();
        Directory.CreateDirectory(Path.Combine(s.Root, "working_puzzles", "pets"));
        // The working folder sits beside the project, and the file holds a size header, the CAT
        // and DOG rows, a clue for CAT, and a line naming the author and the pack on either side
        // of ~.
        File.WriteAllText(Path.Combine(s.Root, "working_puzzles", "pets", "test.txt"),
            "3x2x1\n\nCAT\nDOG\n\nCAT Purrs on a lap\nTester~Pets\n");
        // The script opens level 1, closes the clue tutorial, moves column 0 up and back down,
        // taps a point and waits for the puzzle to end.
        string screen = s.Run("game", "StandalonePuzzleManager", "|", "wait 1", "screen", "tap LevelBox(Clone) 1", "wait 2", "screen",
            "tap closeClueTutorial", "drag column0 0 1.1", "wait 1", "drag column0 0 -0.99", "point -4 8", "wait 3", "screen");
        // The pack's level menu opens on screen, with no tutorial and no main menu in front.
        Assert.Contains("LevelGroup/tx_packName (100, 0): sample", screen);
        Assert.DoesNotContain("spell a word", screen);
        Assert.DoesNotContain("MainMenuManager", screen);
        // The clue shows its text, with the answer after a colour tag.
        Assert.Contains("Purrs on a lap<#00000000>: CAT", screen);
        Assert.Contains("Pets\\n<#FFFFFF64>By Tester", screen);
        Assert.Contains("levelOverInfo (0, 0.37): Puzzle complete!", screen);
    }

    [Fact]
    public void DailyScreenshotTakerWritesEachDaysWords()
    {
        using Sandbox s = new Sandbox();
        string web = Path.Combine(s.Resources, "PuzzlePacks", "Editor", "DailyPuzzleForWebExport");
        Directory.CreateDirectory(web);
        string[][] days = { new[] { "GRAPE", "MELON", "BASIL" }, new[] { "LEMON", "GRAPE", "PEACH" }, new[] { "MANGO", "BERRY", "OLIVE" } };
        for (int d = 0; d < 3; d++)
        {
            // Row r takes column c from word (r + c) mod 3, so every word's letters sit one per
            // column; day 0's first row is GESPN.
            string grid = string.Join("\n", Enumerable.Range(0, 3).Select(r => new string(Enumerable.Range(0, 5).Select(c => days[d][(r + c) % 3][c]).ToArray())));
            // Each day's file is named for 2 - d days back and lists its three words, and only the
            // last one adds BARGE.
            File.WriteAllText(Path.Combine(web, MyRandom.getDayWebPackFilename(2 - d) + ".txt"), "5\n3\n-\n-\n" + grid + "\n" + string.Join("\n", days[d]) + "\n" + (d == 2 ? "BARGE\n" : ""));
        }
        string twitter = Path.Combine(s.Project, "Twitter", "MW");
        Directory.CreateDirectory(twitter);
        // the last day's puzzle stays on the board: BARGE, its all-words line, is a word of it
        string screen = s.Run("game", "DailyScreenshotTaker", "wordsInstead=true", "|", "wait 1", "screen",
            "drag column1 0 1.1", "wait 1", "drag column2 0 1.1", "wait 1", "drag column3 0 -1.1", "wait 1", "screen");
        Assert.Contains("tx_score (-1.66, 0): 5/15", screen);
        for (int d = 0; d < 3; d++)
        {
            // the file of the day loaded is named after its seed
            string file = Path.Combine(twitter, MyRandom.getDailySeed(2 - d) + ".txt");
            Assert.Equal(days[d][0] + ", " + days[d][1] + ", and " + days[d][2], File.ReadAllText(file));
        }
        Assert.Contains("Daily Puzzle\\n" + MyRandom.getDayTitle(0), screen);
        // Without wordsInstead, the same tool saves an image named by the seed of two days back.
        s.Run("game", "DailyScreenshotTaker", "|", "wait 1");
        Assert.True(File.Exists(Path.Combine(twitter, MyRandom.getDailySeed(2) + ".png")));
    }

    [Fact]
    public void DailyScreenshotTakerReadsTheMonthsDailyPack()
    {
        using Sandbox s = new Sandbox();
        var standard = ((PuzzlePack)PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/standardPuzzles/Vanilla_55_00_33.bytes?savelocation=Resources")).puzzles;
        PuzzlePack daily = new PuzzlePack(1, "daily", "", 31, 0);
        // Puzzles from a standard pack fill a 31-puzzle pack, repeating as needed, so every day of
        // a month has one.
        for (int i = 0; i < 31; i++) daily.AddPuzzle(standard[i % standard.Count]);
        PlayerPrefsSerializer.SaveFileES("pack.bytes", daily);
        Directory.CreateDirectory(Path.Combine(s.Resources, "PuzzlePacks", "dailyPuzzles"));
        foreach (int d in new[] { 2, 0, -2 })
        {
            // The pack is copied under the names for two days back, today and two days ahead;
            // overwrite is on because these names may coincide.
            File.Copy(Path.Combine(s.Data, "pack.bytes"), Path.Combine(s.Resources, "PuzzlePacks", "dailyPuzzles", MyRandom.getDailyPackName(d) + ".bytes"), true);
        }
        Directory.CreateDirectory(Path.Combine(s.Project, "Twitter", "App"));
        s.Run("game", "DailyScreenshotTaker", "AppPuzzles=true", "wordsInstead=true", "|", "wait 0.5");
        for (int d = 2; d >= 0; d--)
        {
            // getDay gives a 1-based day number, so that day's puzzle is at the number minus one,
            // and the file lists its core words joined by commas with a final and.
            string[] words = daily.puzzles[MyRandom.getDay(d) - 1].coreWords;
            string file = Path.Combine(s.Project, "Twitter", "App", MyRandom.getDailySeed(d) + ".txt");
            Assert.Equal(string.Join(", ", words.Take(words.Length - 1)) + ", and " + words.Last(), File.ReadAllText(file));
        }
    }
}
