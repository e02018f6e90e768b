/*
 * Plays the daily leaderboard through the host and reads its text from the printed screen. The
 * cloud is seeded with today's and yesterday's scores, a friend name is registered and the local
 * user submits; the test then pages, changes day, toggles friends, goes offline, quits and signs
 * out, checking the board after each step.
 */
using Xunit;

public class LeaderboardTest
{
    [Fact]
    public void DailyBoardShowsRanksNamesTimesPagesDaysAndFriends()
    {
        Play.Game(Play.Returning(), "wait 1");
        string today = MyRandom.getDailySeed(0).ToString();
        LeaderboardsManager cloud = Play.Find<LeaderboardsManager>();
        // Eleven players score 101 to 111; the local 95 comes first, so You take rank 1 and
        // players 1 to 9 fill ranks 2 to 10.
        for (int i = 1; i <= 11; i++)
        {
            cloud.SubmitScore(today, "Daily", "player" + i, "Player " + i, "android", 100 + i);
        }
        cloud.SubmitScore(MyRandom.getDailySeed(1).ToString(), "Daily", "early", "Early", "android", 50);
        // player3 is then listed as Ann, on the global board and in the friends-only view.
        LocalHighscoreListManager.AddNameToFriendsList("player3", "Ann");
        LocalHighscoreListManager local = Play.Find<LocalHighscoreListManager>();
        local.submitScore(95, LocalHighscoreListManager.CURRENT_LOCAL_USER, "Daily", today);

        string board = Play.More("tap showHighscores", "wait 1", "screen");
        Assert.Contains("stuff/title (0, 0): " + MyRandom.getDayTitle(0) + "\n", board);
        Assert.Contains("stuff/ranks (0, 0): <#00000022>00</color>1.\\n<#00000022>00</color>2.\\n", board);
        Assert.Contains("<#00000022>0</color>10.\\n\n", board);
        Assert.Contains("stuff/friendsToggle (0, 0): - Global -", board);
        Assert.Contains("stuff/names (0, 0): <#62C7C2>You</color>\\nplayer1\\nplayer2\\nAnn\\nplayer4", board);
        // Scores show as minutes and seconds: 95 is 1:35 and 101 is 1:41.
        Assert.Contains("stuff/scores (0, 0): <#62C7C2>1:35</color>\\n1:41\\n1:42\\n", board);
        // Opening the board marks the local score as posted.
        Assert.True(local.getScores("Daily", today).scores[0].posted);

        // The second page holds ranks 11 and 12: player10 and player11.
        string page2 = Play.More("tap nextPage", "wait 1", "screen");
        Assert.Contains("<#00000022>0</color>11.\\n", page2);
        Assert.Contains("stuff/names (0, 0): player10\\nplayer11\n", page2);
        Assert.Contains("names (0, 0): <#62C7C2>You", Play.More("tap prevPage", "wait 1", "screen"));

        string yesterday = Play.More("tap prevDay", "wait 1", "screen");
        Assert.Contains("stuff/title (0, 0): " + MyRandom.getDayTitle(1) + "\n", yesterday);
        Assert.Contains("stuff/names (0, 0): early\n", yesterday);
        Assert.Contains("stuff/title (0, 0): " + MyRandom.getDayTitle(0) + "\n", Play.More("tap nextDay", "tap nextDay", "wait 1", "screen"));

        string friends = Play.More("tap toggle", "wait 1", "screen");
        Assert.Contains("stuff/friendsToggle (0, 0): - Friends Only -", friends);
        Assert.Contains("stuff/names (0, 0): <#62C7C2>You</color>\\nAnn\n", friends);
        LeaderboardsManager.offline = true;
        // Offline, two toggles bring back the friends view with the same names, and the waiting
        // animation must not be left showing.
        string offline = Play.More("tap toggle", "wait 1", "tap toggle", "wait 1", "screen");
        Assert.Contains("stuff/names (0, 0): <#62C7C2>You</color>\\nAnn\n", offline);
        Assert.False(Play.Find<waitingAnimator>().stuff.activeSelf);
        Assert.DoesNotContain("GameLeaderboardObject", Play.More("tap quit", "wait 1", "screen"));
        // Signed out with no daily score today, the board's button hides.
        Play.More("tap options", "wait 1", "tap googlePlay", "wait 1", "tap home", "wait 1");
        Assert.False(LocalHighscoreListManager.loggedIntoService);
        Assert.Throws<System.ArgumentException>(() => Play.More("tap showHighscores"));
    }
}
