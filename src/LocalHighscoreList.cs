/*
 * Holds the ranked scores for one seed within a group and applies that group's rules when a score
 * arrives. submitScore is the single entry point for both local results and friend results fetched
 * from the cloud. It filters by the one-submission and one-entry-per-user rules, inserts the
 * score, re-sorts best-first and trims to maxScores. Cloud confirmations set the posted flag on
 * matching entries, and the three toString methods render a page of names, scores or both. Because
 * the list is kept sorted best-first, the first entry found for a name is that name's best.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class LocalHighscoreList
{

	public LocalHighscoreListGroup myGroup;
	public string seed;
	public List<LocalHighscore> scores;
	/// <summary>
	/// True from the friend-score request until its callback has run, whether the fetch succeeded
	/// or not.
	/// </summary>
	public bool currentlyLoadingFromCloud;

	public LocalHighscoreList(string s, LocalHighscoreListGroup group)
	{
		this.seed = s;
		this.myGroup = group;
		this.scores = new List<LocalHighscore>();
		this.currentlyLoadingFromCloud = false;
	}
	
	public void scoreSuccessfullySubmittedToCloud(int score, string name)
	{
		// Marks every entry with this exact name and score as posted; with no match nothing
		// changes.
		foreach (LocalHighscore h in this.scores)
		{
			if (h.name == name && h.score == score)
			{
				if (LocalHighscoreListManager.verbose)
				{
					if (h.posted){
						UnityEngine.Debug.Log("Somehow this score is being double approved");
					}else{
						UnityEngine.Debug.Log(name + ", " + score + " - APPROVED");
					}
				}
				h.posted = true;
			}
		}
	}
	
	public void loadFriendScores(LeaderboardsManager cloud, string[] friends)
	{
		currentlyLoadingFromCloud = true;
		
		// Load Scores
		cloud.GetLeaderboard(seed, myGroup.family, 1, LocalHighscoreListManager.NUM_FRIENDS_TO_LOAD, LocalHighscoreListManager.SCORE_PLATFORM_FOR_SYNC, friends, LoadFriendsScoresFromResults);
	}
	
	public void LoadFriendsScoresFromResults(LeaderboardResults results)
	{
		if (LocalHighscoreListManager.verbose)
		{
			UnityEngine.Debug.Log("GetLeaderboard callback called!");
		}
		
		bool status = results.Success;
		string message = results.Message;
		var records = results.Records;
		
		if (LocalHighscoreListManager.verbose)
		{
			string msg = (status) ? "Success received" : "Failed!";
			msg += " with message: " + message;
			
			UnityEngine.Debug.Log(msg);
		}
		
		// Handle Results.
		if(status) 
		{
			int count = 0;
			foreach(object o in records)
			{
				count++;
				
				LeaderboardRecord record = (LeaderboardRecord)o;
				
				// Friend records go through the same rules as local scores and are stored under
				// the display name looked up by user id; the group is saved once after the whole
				// batch.
				this.submitScore(record.Score, LocalHighscoreListManager.Friends_List.getDisplayName(record.UserId), record.Provider);
				
				if (LocalHighscoreListManager.verbose)
				{
					UnityEngine.Debug.Log("Added Record " + count.ToString() + ": " + record.UserName + " - " + record.Score.ToString());
				}
			}
			
			myGroup.saveGroup();
		}
		currentlyLoadingFromCloud = false;
	}
	
	public bool submitScore(int score, string name, string platform)
	{
		// Default return score to true
		bool canSubmit = true;
		
		// With one submission per user, any existing entry for the name blocks the new score
		// outright, whether better or not.
		if (myGroup.allowOnlyOneSubmissionPerUser && getBestScoreForName(name) != -1)
		{
			if (LocalHighscoreListManager.verbose)
			{
				Debug.Log(name + " already submitted a score to seed " + seed);
			}
			canSubmit = false;
		}
		
		if (LocalHighscoreListManager.verbose)
		{
			Debug.Log("multiple: " + myGroup.storeMultipleScoresPerUser + " - allowOnlyOneSubmissionPerUser: " + myGroup.allowOnlyOneSubmissionPerUser);
		}
		
		if (canSubmit && !myGroup.storeMultipleScoresPerUser)
		{
			if (LocalHighscoreListManager.verbose)
			{
				Debug.Log("checking " + this.scores.Count);
			}
			
			// Keeps one entry per user. With higherIsBetter, an old 50 and a new 70 remove the 50
			// and let the 70 in, while a new 40 or another 50 is refused.
			foreach(LocalHighscore h in this.scores){
				
				if (LocalHighscoreListManager.verbose)
				{
					Debug.Log(h.name + " / " + name);
				}
				
				if (h.name == name)
				{
					
					if (LocalHighscoreListManager.verbose)
					{
						Debug.Log("found!");
					}
				
					if (h.score > score)
					{
						
						
						if (myGroup.higherIsBetter)
						{
							if (LocalHighscoreListManager.verbose)
							{
								Debug.Log(name + "'s score not as good as previous score in " + seed);
							}
							canSubmit = false;
						}
						else
						{
							this.scores.Remove(h);
						}
						
					}
					else if (h.score < score)
					{
						if (myGroup.higherIsBetter)
						{
							this.scores.Remove(h);
						}
						else
						{
							if (LocalHighscoreListManager.verbose)
							{
								Debug.Log(name + "'s score not as good as previous score in " + seed);
							}
							canSubmit = false;
						}
					}
					else if (h.score == score)
					{
						if (LocalHighscoreListManager.verbose)
						{
							Debug.Log(name + "'s score equal to previous score in " + seed);
						}
						canSubmit = false;
					}
					
					// Leaving the loop right after a removal means the list is not enumerated
					// again after being changed.
					break;
					
				}
			}
		}
		
		if (canSubmit)
		{
			// Only the local user's own entry starts unposted, so it can be resent later; entries
			// from others are marked as already posted.
			if (name == LocalHighscoreListManager.CURRENT_LOCAL_USER)
			{
				this.scores.Add(new LocalHighscore(score, name, platform, false));
			}
			else
			{
				this.scores.Add(new LocalHighscore(score, name, platform, true));
			}
			
			if (myGroup.higherIsBetter)
			{
				this.scores = this.scores.OrderByDescending(o=>o.score).ToList();
			}
			else
			{
				this.scores = this.scores.OrderBy(o=>o.score).ToList();
			}
			// Each call adds at most one entry, so dropping the last, worst one keeps the count at
			// maxScores; 0 means no cap.
			if (this.scores.Count > myGroup.maxScores && myGroup.maxScores != 0)
			{
				this.scores.RemoveAt(this.scores.Count - 1);
			}
		}
		
		return canSubmit;
	}
	
	/// <summary>
	/// Returns the first match, which is the best score given the sort; -1 means the name has no
	/// entry.
	/// </summary>
	public int getBestScoreForName(string name)
	{
		foreach(LocalHighscore h in this.scores){
			if (h.name == name)
			{
				return h.score;
			}
		}
		return -1;
	}

	public LocalHighscore getBestScoreNotForName(string name)
	{
		foreach(LocalHighscore h in this.scores){
			if (h.name != name)
			{
				return h;
			}
		}
		return null;
	}

   public string toStringNamesAndScores(string spacer = ", ", string playerColor="", int page = 0, int page_size = 9999999)
	{
	   string text = string.Empty;
	   int r = 0;
	   foreach (LocalHighscore h in this.scores)
	   {
		   // Shows only ranks from page*page_size up to one less than (page+1)*page_size; with
		   // page 1 and size 10 that is entries 10 to 19. The default size takes them all.
		   if (r >= page * page_size && r < page * page_size + page_size)
		   {
		   		if (text != string.Empty)
					text += "\n";
		   			
				// The local user is shown as You, wrapped in a color tag when playerColor is
				// given.
				if (h.name == LocalHighscoreListManager.CURRENT_LOCAL_USER)
				{
					if (playerColor != string.Empty)
						text += "<#" + playerColor + ">You" + spacer + MyRandom.secsToString(h.score, false) + "</color>";
					else
						text += "You" + spacer + MyRandom.secsToString(h.score, false);
				}
				else
				{
		   			text += LocalHighscoreListManager.Friends_List.getDisplayName(h.name) + spacer + MyRandom.secsToString(h.score, false);
				}
			}
			r++;
		}
		
		return text;
	}
   public string toStringNamesOnly(string playerColor="", int page = 0, int page_size = 9999999)
	{
	   string text = string.Empty;
	   int r = 0;
	   foreach (LocalHighscore h in this.scores)
	   {
		   if (r >= page * page_size && r < page * page_size + page_size)
		   {
				if (text != string.Empty)
					text += "\n";
					
				if (h.name == LocalHighscoreListManager.CURRENT_LOCAL_USER)
				{
					if (playerColor != string.Empty)
						text += "<#" + playerColor + ">You</color>";
					else
						text += "You";
				}
				else
				{
					text += LocalHighscoreListManager.Friends_List.getDisplayName(h.name);
				}
			}
			r++;
		}
		
		return text;
	}
   public string toStringScoresOnly(string playerColor="", int page = 0, int page_size = 9999999)
	{
	   string text = string.Empty;
	   int r = 0;
	   foreach (LocalHighscore h in this.scores)
	   {
		   if (r >= page * page_size && r < page * page_size + page_size)
		   {
				if (text != string.Empty)
					text += "\n";
					
				if (h.name == LocalHighscoreListManager.CURRENT_LOCAL_USER)
				{
					if (playerColor != string.Empty)
						text += "<#" + playerColor + ">"+ MyRandom.secsToString(h.score, false) + "</color>";
					else
						text += MyRandom.secsToString(h.score, false);
				}
				else
				{
					text += MyRandom.secsToString(h.score, false);
				}
			}
			r++;
		}
		
		return text;
	}
   
}
