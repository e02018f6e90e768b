/*
 * Runs the word library on shipped lexicons loaded by name and on tiny hand-built byte lexicons
 * over a two-letter alphabet, comparing lookups, enumeration and the stats Verify fills in.
 * Alphabets are round-tripped by calling GetObjectData and the serialization constructor directly,
 * which is why the obsolete-serialization warning is disabled.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;

#pragma warning disable SYSLIB0050

/// <summary>The word library: the shipped lexicons, CheckWord, enumeration, choosing, Verify, Alphabet.</summary>
public class LexiconTest
{
    /// <summary>
    /// Letters A and B score 1 and 3; AlphabetScoresAndTags expects its startWith to come out as 9
    /// and 2.
    /// </summary>
    static Alphabet AB()
    {
        return new Alphabet(new[] { 'A', 'B' }, new[] { 1, 3 }, new[] { 0.081f, 0.02f });
    }

    [Fact]
    public void CheckWordFollowsSharedPrefixesToWordEnds()
    {
        Lexicon mw = Lexicon.LoadLexicon("mw_english");
        // Words sharing the prefix "car" or "jump" all check, whatever their case.
        foreach (string w in new[] { "car", "card", "care", "cart", "jump", "jumps", "jumping", "JUMPED" })
        {
            Assert.True(mw.CheckWord(w), w);
        }
        // prefixes that are no word, a word run past its end, a letter with no branch
        foreach (string w in new[] { "jumpe", "jum", "jumpin", "jumpsx", "cqt", "" })
        {
            Assert.False(mw.CheckWord(w), w);
        }
    }

    [Fact]
    public void AnAccentTagLetsAPlainLetterMatchItsAccentedForm()
    {
        Lexicon mw = Lexicon.LoadLexicon("mw_english");
        // Because e's tag lists É, "cafe" matches the stored CAFÉ; GetLastMatch returns the stored
        // upper-case spelling, which for RESUME is plain.
        Assert.Equal("É", mw.alphabet.GetTags('e')["accents"]);
        Assert.True(mw.CheckWord("cafe"));
        Assert.Equal("CAFÉ", mw.GetLastMatch());
        Assert.True(mw.CheckWord("eclair"));
        Assert.Equal("ÉCLAIR", mw.GetLastMatch());
        Assert.True(mw.CheckWord("resume"));
        Assert.Equal("RESUME", mw.GetLastMatch());
        Assert.False(mw.CheckWord("cafo"));
    }

    [Fact]
    public void EnumerationIsInAlphabetOrderAndChoosingFiltersByLength()
    {
        Lexicon lex = Lexicon.LoadLexicon("english-words-10");
        var all = lex.ToList();
        // Enumeration must be in ordinal order and hold only words CheckWord accepts; ChooseWords
        // takes both bounds inclusive, and Verify counts each node under one jump-table size.
        Assert.True(all.Count > 300);
        Assert.Equal(all.OrderBy(w => w, StringComparer.Ordinal), all);
        Assert.All(all, w => Assert.True(lex.CheckWord(w), w));
        Assert.Equal(all.Where(w => w.Length >= 4 && w.Length <= 5), lex.ChooseWords(4, 5));
        Assert.Equal(all.Where(w => w.Length == 6), lex.ChooseWordsOfSize(6));
        string one = lex.ChooseWordOfSize(7);
        Assert.Contains(one, all);
        Assert.Equal(7, one.Length);
        lex.Verify();
        Assert.Equal(all.Count, lex.stats.validWords);
        Assert.Equal(0, lex.stats.invalidJumps);
        Assert.Equal(lex.stats.nodes, lex.stats.jumpTableSizeCounts.Sum());
    }

    [Fact]
    public void NodesReadAsDocumentedAndVerifyCountsBadJumps()
    {
        // root: 1 letter, 1-byte jumps: A (word end) -> child at 0 + 1 + skip 2 = 3; child: B (word end)
        Lexicon lex = new Lexicon(new byte[] { 0x01, 0x80, 0x01, 0x01, 0x81, 0x00 }, AB());
        // Lookup ignores case; "B" has no branch at the root and "ABA" runs past a word end.
        Assert.True(lex.CheckWord("a"));
        Assert.True(lex.CheckWord("AB"));
        Assert.False(lex.CheckWord("B"));
        Assert.False(lex.CheckWord("ABA"));
        Assert.Equal(new[] { "A", "AB" }, lex.ToList());
        lex.Verify();
        Assert.Equal(2, lex.stats.nodes);
        Assert.Equal(2, lex.stats.validWords);
        Assert.Equal(0, lex.stats.invalidJumps);
        // size counts the six bytes of data.
        Assert.Equal(6, lex.stats.size);
        // a two-byte jump 0x0009 past the end of the data
        Lexicon bad = new Lexicon(new byte[] { 0x41, 0x80, 0x00, 0x09 }, AB());
        bad.Verify();
        Assert.Equal(1, bad.stats.invalidJumps);
        Assert.Equal(1, bad.stats.jumpTableSizeCounts[1]);
    }

    [Fact]
    public void AlphabetScoresAndTags()
    {
        Alphabet a = Lexicon.LoadLexicon("english-words-10").alphabet;
        Assert.Equal(10, a.GetScore('q'));
        // The empty word scores 0, and a character outside the alphabet has index -1.
        Assert.Equal(22, a.GetScore("Quiz"));
        Assert.Equal(0, a.GetScore(""));
        Assert.Equal(2, a.IndexOf('c'));
        Assert.Equal(-1, a.IndexOf('?'));
        Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", a.Glyphs());
        Alphabet b = AB();
        Assert.Equal(new[] { 9, 2 }, b.startWith);
        // Tags are null until one is set, SetTag overwrites the same key, either case reaches the
        // same tags, and removing the last tag leaves an empty dictionary, not null.
        Assert.Null(b.GetTags('a'));
        b.SetTag('a', "accents", "x");
        b.SetTag('a', "accents", "y");
        Assert.Equal("y", b.GetTags('A')["accents"]);
        b.RemoveTag('a', "accents");
        Assert.Empty(b.GetTags('a'));
    }

    static Alphabet ReadBack(Alphabet a)
    {
        SerializationInfo info = new SerializationInfo(typeof(Alphabet), new FormatterConverter());
        a.GetObjectData(info, new StreamingContext());
        return new Alphabet(info, new StreamingContext());
    }

    [Fact]
    public void AlphabetSerializedFormReadsBackInBothVersions()
    {
        Alphabet a = AB();
        a.SetTag('b', "accents", "Ḃ");
        a.SetTag('b', "vowel", "no");
        Alphabet v2 = ReadBack(a);
        Assert.Equal(a.letters, v2.letters);
        Assert.Equal(a.scoreValue, v2.scoreValue);
        Assert.Equal(a.frequency, v2.frequency);
        Assert.Equal(a.startWith, v2.startWith);
        Assert.Equal("Ḃ", v2.GetTags('b')["accents"]);
        Assert.Equal("no", v2.GetTags('b')["vowel"]);
        // Setting version changes what reads back: as version 1, startWith has 26 entries with 12
        // at index 4 and B keeps its score of 3; as version 3 the alphabet has length 0.
        a.version = 1;
        Alphabet v1 = ReadBack(a);
        Assert.Equal(26, v1.startWith.Length);
        Assert.Equal(12, v1.startWith[4]);
        Assert.Equal(3, v1.GetScore('B'));
        a.version = 3;
        Assert.Equal(0, ReadBack(a).Length);
    }
}
