using Xunit;

public class TutorialTest
{
    [Fact]
    public void FirstLaunchShowsTheTutorialBoard()
    {
        string screen = Play.Game(Play.NewDataFolder(), "wait 1", "screen");
        Assert.Contains("spell a word in the center row", screen);
    }
}
