/*
 * Groups the score lists of one leaderboard family by seed and carries the rules those lists
 * apply: cap, sort direction and per-user limits. Every change to a list is followed by saving the
 * whole group under "LHGroup" plus the family. That is the key the manager reads back at startup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LocalHighscoreListGroup
{
	
	public string family;
	public int maxScores;
	public bool higherIsBetter;
	public bool storeMultipleScoresPerUser;
	public bool allowOnlyOneSubmissionPerUser;
	public Dictionary<string, LocalHighscoreList> highscoreLists;
	
	public LocalHighscoreListGroup(string family, int maxScores, bool higherIsBetter, bool storeMultipleScoresPerUser, bool allowOnlyOneSubmissionPerUser)
	{
		this.family = family;
		this.maxScores = maxScores;
		this.higherIsBetter = higherIsBetter;
		this.storeMultipleScoresPerUser = storeMultipleScoresPerUser;
		this.allowOnlyOneSubmissionPerUser = allowOnlyOneSubmissionPerUser;
		highscoreLists = new Dictionary<string, LocalHighscoreList>();
	}

	public bool submitScore(int score, string name, string seed, string platform)
	{
		// The list for a seed is created on its first submission, so lookups for seeds with no
		// submissions find nothing.
		if (!highscoreLists.ContainsKey(seed))
		{
			LocalHighscoreList newList = new LocalHighscoreList(seed, this);
			highscoreLists.Add(seed, newList);
		}
		// The group is saved even when the list refuses the score.
		bool submitted = highscoreLists[seed].submitScore(score, name, platform);
		saveGroup();
		return submitted;
	}
	public void scoreSuccessfullySubmittedToCloud(int score, string name, string seed)
	{
		if (highscoreLists.ContainsKey(seed))
		{
			highscoreLists[seed].scoreSuccessfullySubmittedToCloud(score, name);
			saveGroup();
		}
		else
		{
			Debug.Log("score reported successful for seed that doesnt exist. this should not happen");
		} 
	}
	
	public LocalHighscoreList getScores(string seed)
	{
		if (highscoreLists.ContainsKey(seed))
		{
			return highscoreLists[seed];
		}
		return null;
	}
	
	public int getBestScoreForName(string name, string seed)
	{
		if (highscoreLists.ContainsKey(seed))
		{
			return highscoreLists[seed].getBestScoreForName(name);
		}
		// -1 and null match what a list returns when the name has no entry, so callers see one
		// result for both cases.
		return -1;
	}

	public LocalHighscore getBestScoreNotForName(string name, string seed)
	{
		if (highscoreLists.ContainsKey(seed))
		{
			return highscoreLists[seed].getBestScoreNotForName(name);
		}
		return null;
	}
	
	public void saveGroup()
	{
		PlayerPrefsSerializer.Save("LHGroup" + family, this);
		Debug.Log("saved group: " + this.family);
	}
}
