/*
 * Exercises the score classes directly, without the host: daily storage and its save and load, the
 * sorting, capping and per-name rules of a list, the posted flags of a group, and a manager
 * reloading its saved groups. The constructor gives every test its own data folder, and the
 * manager test relies on that folder persisting across three scene starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HighscoreTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test writes to a fresh folder that
    /// Play.DeleteDataFolders removes afterwards.
    /// </summary>
    public HighscoreTest()
    {
        Application.persistentDataPath = Play.NewDataFolder();
    }

    /// <summary>
    /// The flags go in the group constructor's order; the tests show maxScores 0 keeping every
    /// score, multiple allowing several entries per name and onlyOne refusing any second
    /// submission.
    /// </summary>
    static LocalHighscoreList List(int maxScores, bool higherIsBetter, bool multiple, bool onlyOne)
    {
        LocalHighscoreListGroup group = new LocalHighscoreListGroup("T", maxScores, higherIsBetter, multiple, onlyOne);
        return new LocalHighscoreList("1", group);
    }

    /// <summary>
    /// Entries are read in list order, so one string checks both order and contents: a5 then c7
    /// gives "a5 c7".
    /// </summary>
    static string Scores(LocalHighscoreList list)
    {
        return string.Join(" ", list.scores.Select(h => h.name + h.score));
    }

    [Fact]
    public void DailyStorageOverwritesAndSurvivesSaveLoad()
    {
        DailyHighscoreStorage storage = new DailyHighscoreStorage();
        Assert.Equal(DailyHighscoreStorage.NULLSCORE, storage.getScore(20200101));
        storage.submitScore(20200101, -40);
        storage.submitScore(20200101, 75);
        PlayerPrefsSerializer.Save("daily", storage);
        DailyHighscoreStorage loaded = (DailyHighscoreStorage)PlayerPrefsSerializer.Load<DailyHighscoreStorage>("daily");
        Assert.Equal(75, loaded.getScore(20200101));
        Assert.Equal(DailyHighscoreStorage.NULLSCORE, loaded.getScore(20200102));
    }

    [Fact]
    public void HigherIsBetterSortsDescending()
    {
        LocalHighscoreList list = List(0, true, true, false);
        list.submitScore(5, "a", "");
        list.submitScore(9, "b", "");
        list.submitScore(7, "c", "");
        Assert.Equal("b9 c7 a5", Scores(list));
    }

    [Fact]
    public void LowerIsBetterSortsAscendingAndMaxScoresDropsTheWorst()
    {
        // Lower is better and at most two are kept: sorted 5, 7, 9, the worst score, b's 9, is
        // dropped.
        LocalHighscoreList list = List(2, false, true, false);
        list.submitScore(5, "a", "");
        list.submitScore(9, "b", "");
        list.submitScore(7, "c", "");
        Assert.Equal("a5 c7", Scores(list));
    }

    [Fact]
    public void OneScorePerUserKeepsTheHigherWhenHigherIsBetter()
    {
        LocalHighscoreList list = List(0, true, false, false);
        Assert.True(list.submitScore(5, "a", ""));
        Assert.False(list.submitScore(3, "a", ""));
        // An equal score counts as no improvement and is refused like a worse one.
        Assert.False(list.submitScore(5, "a", ""));
        Assert.True(list.submitScore(8, "a", ""));
        Assert.Equal("a8", Scores(list));
    }

    [Fact]
    public void OneScorePerUserKeepsTheLowerWhenLowerIsBetter()
    {
        LocalHighscoreList list = List(0, false, false, false);
        Assert.True(list.submitScore(5, "a", ""));
        Assert.False(list.submitScore(8, "a", ""));
        Assert.True(list.submitScore(3, "a", ""));
        // A different name gets its own entry, and the list stays ascending.
        Assert.True(list.submitScore(4, "b", ""));
        Assert.Equal("a3 b4", Scores(list));
    }

    [Fact]
    public void MultipleScoresPerUserKeepsEach()
    {
        LocalHighscoreList list = List(0, true, true, false);
        list.submitScore(5, "a", "");
        list.submitScore(3, "a", "");
        Assert.Equal("a5 a3", Scores(list));
    }

    [Fact]
    public void OnlyOneSubmissionRefusesEvenABetterScore()
    {
        // multiple is true here, yet onlyOne still refuses the better 9.
        LocalHighscoreList list = List(0, true, true, true);
        Assert.True(list.submitScore(5, "a", ""));
        Assert.False(list.submitScore(9, "a", ""));
        Assert.Equal("a5", Scores(list));
    }

    [Fact]
    public void OnlyTheLocalUsersScoreWaitsForTheCloud()
    {
        LocalHighscoreListGroup group = new LocalHighscoreListGroup("T", 0, true, false, false);
        group.submitScore(5, LocalHighscoreListManager.CURRENT_LOCAL_USER, "1", "");
        group.submitScore(6, "friend", "1", "");
        // Higher is better, so friend's 6 sorts first and is already posted, while the local
        // user's 5 is not.
        Assert.Equal(new[] { true, false }, group.getScores("1").scores.Select(h => h.posted));
        group.scoreSuccessfullySubmittedToCloud(5, LocalHighscoreListManager.CURRENT_LOCAL_USER, "1");
        Assert.True(group.getScores("1").scores[1].posted);
    }

    [Fact]
    public void AFailedFriendsLoadEndsLoading()
    {
        StartManager();
        LeaderboardsManager.offline = true;
        LocalHighscoreList list = List(0, false, false, false);
        // The test expects the offline load to end within 0.1 s of engine time, leaving
        // currentlyLoadingFromCloud false.
        list.loadFriendScores(new GameObject("cloud").AddComponent<LeaderboardsManager>(), null);
        EngineHost.Run(0.1f);
        EngineHost.Reset();
        Assert.False(list.currentlyLoadingFromCloud);
    }

    /// <summary>
    /// Signs out and configures "Daily" lists as uncapped and lower-is-better before StartScene, so
    /// the config is in place when the scene starts.
    /// </summary>
    static LocalHighscoreListManager StartManager()
    {
        EngineHost.Reset();
        LocalHighscoreListManager.loggedIntoService = false;
        LocalHighscoreListManager manager = new GameObject("scores").AddComponent<LocalHighscoreListManager>();
        manager.defaultConfigs = new List<LocalHighscoreListPrefixConfig>
        {
            new LocalHighscoreListPrefixConfig { prefix = "Daily", maxScores = 0, higherIsBetter = false }
        };
        EngineHost.StartScene();
        return manager;
    }

    [Fact]
    public void ManagerAppliesItsConfigAndReloadsTheGroup()
    {
        string me = LocalHighscoreListManager.CURRENT_LOCAL_USER;
        // Three scene starts share one folder: with lower better, 50 replaces 70 and 60 is
        // refused, so a single entry of 50 remains, showing that the saved group is reloaded and
        // the config applied each time.
        StartManager().submitScore(70, me, "Daily", "20200101", "x");
        StartManager().submitScore(50, me, "Daily", "20200101", "x");
        LocalHighscoreListManager manager = StartManager();
        manager.submitScore(60, me, "Daily", "20200101", "x");
        Assert.Equal(50, manager.getBestScoreForName(me, "Daily", "20200101"));
        Assert.Single(manager.getScores("Daily", "20200101").scores);
        EngineHost.Reset();
    }
}
