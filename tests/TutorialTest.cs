/*
 * Scripts game sessions through Play and checks the text of the screens each "screen" command
 * dumps. The first test takes a fresh data folder through the tutorial, then relaunches on it to
 * confirm the tutorial is skipped; the second replays the tutorial from options and checks that
 * earlier level progress remains.
 */
using System.Linq;
using Xunit;

public class TutorialTest
{
    [Fact]
    public void FirstLaunchTeachesBirdAndWireThenOpensTheStarterPack()
    {
        string data = Play.NewDataFolder();
        string first = Play.Game(data, "wait 1", "screen",
            "drag column3 0 -1.1", "wait 1", "drag column0 0 1.1", "wait 1", "drag column3 0 1.1", "wait 2", "screen",
            "tap unlockPuzzleAnimation", "wait 3", "screen", "back", "wait 1", "back", "wait 1", "back", "wait 1", "screen");
        // Each dump is expected to hold one tx_score entry, so piece n is the nth "screen" output
        // and piece 0 is what came before.
        string[] screens = first.Split("tx_score");
        Assert.Contains("spell a word in the center row", screens[1]);
        Assert.Contains("Great job!", screens[2]);
        Assert.Contains("6/6", screens[2]);
        Assert.Contains("0/7", screens[3]);
        Assert.Contains("Vanilla - 1 of 5", screens[3]);
        // Back walks puzzle -> level menu -> main menu, then sends the app to the background.
        Assert.Contains("the app would move to the background", screens[3]);
        Assert.Contains("MainMenuManager/packName (100, 0): Vanilla", screens[4]);

        // Relaunching on the same data folder loads the saved state, so the tutorial prompt must
        // be absent.
        string second = Play.Game(data, "wait 1", "screen");
        Assert.DoesNotContain("spell a word", second);
        Assert.Contains("MainMenuManager/packName (100, 0): Vanilla", second);
    }

    [Fact]
    public void ReplayFromPageTwoSavesNothingAndNextOpensAStarterPuzzle()
    {
        // Level 2 half done (5/7), then the tutorial replayed from options with page 2 of the pack selected.
        Play.Game(Play.Returning(), "wait 1", "tap loadLastPack", "wait 1", "tap LevelBox(Clone) 2", "wait 1", "drag column0 0 -1.1", "wait 1",
            "tap back 2", "wait 1", "tap nextPage", "wait 1", "back", "wait 1", "tap options", "wait 1", "tap replayTutorial", "wait 1");
        // More continues the running session; the appended "screen" dumps whatever follows the
        // tutorial.
        string next = Play.More(Play.Tutorial.Concat(new[] { "screen" }).ToArray());
        Assert.DoesNotContain("Exception", next);
        Assert.Contains("Vanilla - 1 of 5", next);
        Assert.DoesNotContain("spell a word", next);
        // Going back to page one and reopening level 2 checks that the replay kept its 5/7
        // progress.
        string level2 = Play.More("back", "wait 1", "tap previousPage", "wait 1", "tap LevelBox(Clone) 2", "wait 1", "screen");
        Assert.Contains("tx_score (-1.66, 0): 5/7", level2);
    }
}
