using Xunit;

public class TutorialTest
{
    [Fact]
    public void FirstLaunchTeachesBirdAndWireThenOpensTheStarterPack()
    {
        string data = Play.NewDataFolder();
        string first = Play.Game(data, "wait 1", "screen",
            "drag column3 0 -1.1", "wait 1", "drag column0 0 1.1", "wait 1", "drag column3 0 1.1", "wait 2", "screen",
            "tap unlockPuzzleAnimation", "wait 3", "screen");
        string[] screens = first.Split("tx_score");
        Assert.Contains("spell a word in the center row", screens[1]);
        Assert.Contains("Great job!", screens[2]);
        Assert.Contains("6/6", screens[2]);
        Assert.Contains("0/7", screens[3]);
        Assert.Contains("Vanilla - 1 of 5", screens[3]);

        string second = Play.Game(data, "wait 1", "screen");
        Assert.DoesNotContain("spell a word", second);
        Assert.Contains("MainMenuManager/packName (100, 0): Vanilla", second);
    }
}
