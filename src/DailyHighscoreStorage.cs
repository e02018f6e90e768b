using System;
using System.Collections.Generic;

/// <summary>
/// The player's daily puzzle results by daily seed (MyRandom.getDailySeed). A score of 0 or more is
/// a solve time in seconds (90000 added when hints were used), -1..-100 is minus the percent done of
/// an unfinished attempt, and NULLSCORE means the day was never opened.
/// </summary>
[Serializable]
public class DailyHighscoreStorage
{
    public const int NULLSCORE = int.MinValue;

    Dictionary<int, int> scores = new Dictionary<int, int>();

    public int getScore(int seed)
    {
        int score;
        return scores.TryGetValue(seed, out score) ? score : NULLSCORE;
    }

    /// <summary>
    /// Replaces whatever was stored for the seed.
    /// </summary>
    public void submitScore(int seed, int score)
    {
        scores[seed] = score;
    }
}
