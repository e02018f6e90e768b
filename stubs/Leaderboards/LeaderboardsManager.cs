// Stand-in for the client of the cloud leaderboard service: boards kept in memory (cleared by
// EngineHost.onReset), one best record per user on each board (family + leaderboard id), sorted
// by the family's score sense (from LocalHighscoreListManager on the same object; lower first when
// the family is unknown). Answers come on a later frame; while offline (set by a test), requests
// fail. The platform is stored with each record; boards are shared across platforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderboardsManager : MonoBehaviour
{
    static readonly Dictionary<string, List<LeaderboardRecord>> boards = new Dictionary<string, List<LeaderboardRecord>>();
    public static bool offline;

    static LeaderboardsManager()
    {
        EngineHost.onReset += () => { boards.Clear(); offline = false; };
    }

    public bool loggedIn()
    {
        return Social.localUser.authenticated;
    }

    public void SubmitScore(string leaderboardId, string family, string userId, string userName, string platform, int score)
    {
        bool higherIsBetter = HigherIsBetter(family);
        List<LeaderboardRecord> board = Board(family, leaderboardId);
        LeaderboardRecord mine = board.Find(r => r.UserId == userId);
        if (mine == null)
        {
            board.Add(new LeaderboardRecord(userId, userName, score, platform));
        }
        else if (higherIsBetter ? score > mine.Score : score < mine.Score)
        {
            mine.UserName = userName;
            mine.Score = score;
            mine.Provider = platform;
        }
        boards[family + "/" + leaderboardId] = higherIsBetter
            ? board.OrderByDescending(r => r.Score).ToList()
            : board.OrderBy(r => r.Score).ToList();

        ScoreValidationObject accepted = new ScoreValidationObject();
        accepted.leaderboard_id = leaderboardId;
        accepted.leaderboard_family = family;
        accepted.user_id = userId;
        accepted.score = score;
        Later.Run(() =>
        {
            foreach (ScoreValidatorClass validator in GetComponents<ScoreValidatorClass>())
            {
                validator.scoreSuccessfullySubmitted(accepted);
            }
        });
    }

    // startRank is 1-based; friends (user ids), when given, limits the board to those users.
    public void GetLeaderboard(string leaderboardId, string family, int startRank, int count, string platform, string[] friends, Action<LeaderboardResults> callback)
    {
        if (offline)
        {
            Later.Run(() => callback(new LeaderboardResults(false, "offline", new ArrayList())));
            return;
        }
        IEnumerable<LeaderboardRecord> rows = Board(family, leaderboardId);
        if (friends != null)
        {
            rows = rows.Where(r => friends.Contains(r.UserId));
        }
        ArrayList records = new ArrayList();
        foreach (LeaderboardRecord r in rows.Skip(Math.Max(startRank, 1) - 1).Take(count))
        {
            records.Add(new LeaderboardRecord(r.UserId, r.UserName, r.Score, r.Provider));
        }
        Later.Run(() => callback(new LeaderboardResults(true, records.Count + " records", records)));
    }

    List<LeaderboardRecord> Board(string family, string leaderboardId)
    {
        List<LeaderboardRecord> board;
        if (!boards.TryGetValue(family + "/" + leaderboardId, out board))
        {
            board = new List<LeaderboardRecord>();
            boards[family + "/" + leaderboardId] = board;
        }
        return board;
    }

    bool HigherIsBetter(string family)
    {
        LocalHighscoreListManager local = GetComponent<LocalHighscoreListManager>();
        LocalHighscoreListGroup group;
        return local != null && local.groups != null && local.groups.TryGetValue(family, out group) && group.higherIsBetter;
    }
}
