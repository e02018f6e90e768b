using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Found words: the definition bar (double tap), look-ups, favourites and sharing, through the host.</summary>
public class WordsTest
{
    const string Grant = "WebView: https://www.merriam-webster.com/dictionary/grant";

    [Fact]
    public void DoubleTappedWordIsLookedUpFavouritedAndShared()
    {
        string data = Play.PastTutorial();
        string play = Play.Game(data, "wait 1", "tap options", "wait 1", "tap doubleTapDefine", "tap home", "wait 1",
            "tap loadLastPack", "wait 1", "tap LevelBox(Clone) 1", "wait 2",
            // PRANT -> GRANT, then a double tap on a column of the found word opens its definition bar.
            "drag column0 0 -1.1", "wait 1", "tap column2", "tap column2", "wait 1", "screen",
            "tap showWordDefinition", "wait 1", "tap favoriteWord", "screen", "tap favoriteWord", "screen", "tap favoriteWord",
            "tap shareWord", "tap hideWordDefinition", "wait 1", "tap shareForHelp", "wait 1",
            // PLANT finishes the puzzle; a word of the results text is looked up.
            "drag column0 0 1.1", "drag column1 0 -1.1", "wait 3", "tapword levelOverInfo PLANT", "wait 1");
        string[] bar = Regex.Matches(play, @"definitionUI/favHeartIcon \(0, 0\): (\w)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "x", "w", "x" }, bar);
        Assert.Contains(Grant, play);
        Assert.Contains("Share (TypeShift): I just learned the word GRANT", play);
        Assert.Contains("Share (TypeShift): I'm stuck on this #Typeshift puzzle!", play);
        Assert.Contains("WebView: https://www.merriam-webster.com/dictionary/plant", play);

        string list = Play.Game(data, "wait 1", "tap showFavoritedWords", "wait 1", "screen");
        Assert.Contains("FavoritedWord(Clone)/word (100, 0): GRANT", list);
    }

    [Fact]
    public void FavouritesScreenListsLooksUpAndDropsUnfavouritedWords()
    {
        string data = Play.PastTutorial();
        Application.persistentDataPath = data;
        StoredWordList saved = new StoredWordList("favorites");
        saved.add("GRANT");
        saved.add("PLANT");
        saved.save();

        string first = Play.Game(data, "wait 1", "tap showFavoritedWords", "wait 1", "screen", "tap FavoritedWord(Clone) 1", "wait 1",
            "tap shareWord", "tap hideDefinitionUI", "tap toggleFav 2", "screen", "back", "wait 1", "tap showFavoritedWords", "wait 1", "screen");
        Assert.Contains("FavoritedWord(Clone)#2/word (100, 0): PLANT", first);
        Assert.Contains(Grant, first);
        Assert.Contains("I just learned the word GRANT", first);
        Assert.Contains("FavoritedWord(Clone)#2/icon (100, 0): x", first);
        // Reopened, the list has one row left (a single row's path has no "#n").
        Assert.Contains("FavoritedWord(Clone)/word (100, 0): GRANT", first);
    }
}
