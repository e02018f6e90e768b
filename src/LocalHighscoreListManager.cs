/*
 * Central store for local leaderboards, keyed by family, and the bridge to the cloud leaderboard
 * service. Awake builds the family configs from defaultConfigs, loads or creates each family's
 * saved group, then loads the friend display-name list and the saved login info. The order
 * matters, because loading groups walks the configs just built. submitScore routes a score to its
 * family group, creating the family from the default config when needed, and forwards accepted
 * local scores to the cloud. Unconfirmed scores are resent by checkForScoresToReSubmit, and
 * confirmations arrive through scoreSuccessfullySubmitted.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class LocalHighscoreListManager : MonoBehaviour, ScoreValidatorClass
{	
	public Dictionary<string, LocalHighscoreListGroup> groups;
	
	[HideInInspector]
	public static string CURRENT_LOCAL_USER = "!";
	
	[HideInInspector]
	public static int NUM_FRIENDS_TO_LOAD = 100;
	
	
	/// <summary>
	/// Platform filter passed when fetching friend scores for syncing.
	/// </summary>
	public static string SCORE_PLATFORM_FOR_SYNC = "android"; 
	
	public static bool verbose = false;
	
	LocalHighscoreListPrefixConfigs groupConfigs;
	
	public static FriendRealNameList Friends_List;
	/// <summary>
	/// Filled in the inspector; each entry becomes one family known at startup.
	/// </summary>
	public List<LocalHighscoreListPrefixConfig> defaultConfigs;
	public LeaderboardsManager cloudLeaderboardsManager;

	/// <summary>
	/// Shared with the leaderboard panel, which fetches only while this is set.
	/// </summary>
	public static bool loggedIntoService = false;
	public static string serviceAlias;
	public static string serviceDisplayName;
	public static string platformCode;

	public LocalHighscoreListManager()
	{
	}
	
	
	void Awake(){
		
		ObscuredPrefs.SetNewCryptoKey("PLACEHOLDER_CRYPTO_KEY");
		groups = new Dictionary<string, LocalHighscoreListGroup>();
		
		loadGroupConfigs();
		
		loadGroups();
		loadFriendsNameList();
		LoadServiceInfo();
	}
	
	public void LoadServiceInfo()
	{
		// Restores the values stored by SetServiceInfo; each is empty when never set.
		serviceAlias = ObscuredPrefs.GetString("serviceAlias", string.Empty);
		serviceDisplayName = ObscuredPrefs.GetString("serviceDisplayName", string.Empty);
		platformCode = ObscuredPrefs.GetString("platformCode", string.Empty);
	}
	public static void SetServiceInfo(string alias, string display, string platform)
	{
		serviceAlias = alias;
		serviceDisplayName = display;
		platformCode = platform;
		ObscuredPrefs.SetString("serviceAlias", serviceAlias);
		ObscuredPrefs.SetString("serviceDisplayName", serviceDisplayName);
		ObscuredPrefs.SetString("platformCode", platformCode);
		// Writes the three values to storage at once, so they are not lost if the app stops before
		// its next save.
		ObscuredPrefs.Save();
	}
	
	public void scoreSuccessfullySubmitted(ScoreValidationObject score)
	{
		if (groups.ContainsKey(score.leaderboard_family))
		{
			// Confirmations are always for the local user, and the leaderboard id is used as the
			// seed key.
			groups[score.leaderboard_family].scoreSuccessfullySubmittedToCloud(score.score, CURRENT_LOCAL_USER, score.leaderboard_id);
		}
		else
		{
			Debug.Log("score reported successful for family that doesnt exist. this should not happen");
		} 
	}
	
	public void checkForScoresToReSubmit()
	{
		if (cloudLeaderboardsManager.loggedIn())
		{
			foreach(KeyValuePair<string, LocalHighscoreListGroup> groupPair in this.groups)
		    {
				foreach(KeyValuePair<string, LocalHighscoreList> listPair in groupPair.Value.highscoreLists)
				{
					foreach(LocalHighscore score in listPair.Value.scores)
					{
						// Any of the player's own entries still unposted, in any family and seed,
						// is sent again; it stays unposted until a confirmation arrives.
						if (!score.posted && score.name == CURRENT_LOCAL_USER)
						{
							Debug.Log("resubmitted score: " + listPair.Value.seed + " " + groupPair.Value.family + " " + serviceAlias + " N/A " + platformCode + " " + score.score);
							this.cloudLeaderboardsManager.SubmitScore(listPair.Value.seed, groupPair.Value.family, serviceAlias, "N/A", platformCode, score.score);
						}
					}
				}
			}
		}
	}
	
	public void submitTestScore()
	{
		Debug.Log("added test score");
		submitScore(UnityEngine.Random.Range(0, 100), "name", "Normal", "0");
	}
	
	public void submitScore(int score, string name, string family, string seed, string platform = "")
	{
		if (!groups.ContainsKey(family))
		{
			Debug.Log("family doesn't exist");
			
			// An unknown family takes all its settings from the config named default, so
			// defaultConfigs needs such an entry.
			if (!groupConfigs.configs.ContainsKey(family))
			{
				addGroupConfig(family, groupConfigs.configs["default"].maxScores, groupConfigs.configs["default"].higherIsBetter, groupConfigs.configs["default"].storeMultipleScoresPerUser, groupConfigs.configs["default"].allowOnlyOneSubmissionPerUser);
			}
			int maxScores = groupConfigs.configs[family].maxScores;
			bool higherIsBetter = groupConfigs.configs[family].higherIsBetter;
			bool storeMultipleScoresPerUser = groupConfigs.configs[family].storeMultipleScoresPerUser;
			bool allowOnlyOneSubmissionPerUser = groupConfigs.configs[family].allowOnlyOneSubmissionPerUser;
			
			LocalHighscoreListGroup newGroup = new LocalHighscoreListGroup(family, maxScores, higherIsBetter, storeMultipleScoresPerUser, allowOnlyOneSubmissionPerUser);
			groups.Add(family, newGroup);
			
			if (verbose)
			{
				Debug.Log("created new group: " + family);
			}
			
			saveGroupConfigs();
		}
		// An empty platform falls back to the one saved with the service login.
		if (platform == string.Empty)
			platform = platformCode;
		if (groups[family].submitScore(score, name, seed, platform))
		{
			if (verbose)
			{
				Debug.Log("submitted score: " + score + " from: " + name + " to " + family + " : " + seed);
			}
			
			// Only accepted scores of the local user reach the cloud, and only when both the
			// static login flag and the cloud manager report being logged in.
			if (loggedIntoService && name == CURRENT_LOCAL_USER && cloudLeaderboardsManager.loggedIn())
			{
				cloudLeaderboardsManager.SubmitScore(seed, family, serviceAlias, "N/A", platform, score);
			}
		}
		else if (verbose)
		{
			Debug.Log("invalid submission score: " + score + " from: " + name + " to " + family + " : " + seed);
		}
	}
	
	public LocalHighscoreList getScores(string prefix, string seed)
	{
		if (groups.ContainsKey(prefix))
		{
			return groups[prefix].getScores(seed);
		}
		return null;
	}
	
	public int getBestScoreForName(string name, string prefix, string seed)
	{
		if (groups.ContainsKey(prefix))
		{
			return groups[prefix].getBestScoreForName(name, seed);
		}
		return -1;
	}

	public LocalHighscore getBestScoreNotForName(string name, string prefix, string seed)
	{
		if (groups.ContainsKey(prefix))
		{
			return groups[prefix].getBestScoreNotForName(name, seed);
		}
		return null;
	}
	
	//Groups
	public void addGroupConfig(string prefix, int maxScores, bool higherIsBetter, bool storeMultipleScoresPerUser, bool allowOnlyOneSubmissionPerUser)
	{
		// Existing groups keep their own copies of these settings, so adding a config affects only
		// groups created afterwards.
		groupConfigs.addGroupConfig(prefix, maxScores, higherIsBetter, storeMultipleScoresPerUser, allowOnlyOneSubmissionPerUser);
		saveGroupConfigs();
	}
	
	// PRIVATE
	void loadGroupConfigs()
	{
		groupConfigs = new LocalHighscoreListPrefixConfigs();
		if (verbose)
		{
			Debug.Log("added default configs!");
		}
		
		foreach (LocalHighscoreListPrefixConfig c in defaultConfigs){
			addGroupConfig(c.prefix, c.maxScores, c.higherIsBetter, c.storeMultipleScoresPerUser, c.allowOnlyOneSubmissionPerUser);
		}

	}
	void loadGroups()
	{
		foreach (KeyValuePair<string, LocalHighscoreListPrefixConfig> configPair in groupConfigs.configs)
		{
			if (verbose)
			{
				Debug.Log("loaded " + configPair.Key);
			}
			// Load returns null when nothing is saved under the key. A saved group keeps its
			// stored settings, and only a new group takes them from the config.
			LocalHighscoreListGroup newGroup = PlayerPrefsSerializer.Load<LocalHighscoreListGroup>("LHGroup"+configPair.Key) as LocalHighscoreListGroup;
			
			if (newGroup == null)
			{
				if (verbose)
				{
					Debug.Log("created group " + configPair.Key);
				}
				newGroup = new LocalHighscoreListGroup(configPair.Value.prefix, configPair.Value.maxScores, configPair.Value.higherIsBetter, configPair.Value.storeMultipleScoresPerUser, configPair.Value.allowOnlyOneSubmissionPerUser);
				
				newGroup.saveGroup();
			}
			groups.Add(configPair.Key, newGroup);
			Debug.Log("printing group " + configPair.Key);
			foreach (KeyValuePair<string, LocalHighscoreList> listPair in groups[configPair.Key].highscoreLists)
			{
				Debug.Log("seed: " + listPair.Key);
				LocalHighscoreList list = getScores(configPair.Key, listPair.Key);
			}
		}
	}

	void saveGroupConfigs()
	{
	}
	
	static void loadFriendsNameList()
	{
		Friends_List = PlayerPrefsSerializer.Load<FriendRealNameList>("LHFriendList") as FriendRealNameList;
		if (Friends_List == null)
		{
			Friends_List = new FriendRealNameList();
		}
	}
	/// <summary>
	/// Friends_List is set during Awake, so these static helpers rely on that having run.
	/// </summary>
	public static int numFriendsInList()
	{
		return Friends_List.names.Count;
	}
	public static void saveFriendsNameList()
	{
		PlayerPrefsSerializer.Save("LHFriendList", Friends_List);
	}
	public static void AddNameToFriendsList(string userName, string displayName)
	{
		Friends_List.addDisplayName(userName, displayName);
	}
}




[System.Serializable]
public class LocalHighscoreListPrefixConfig
{
	public string prefix = "default";
	public int maxScores; // 0 means unlimited
	public bool higherIsBetter = true;
	public bool storeMultipleScoresPerUser;
	public bool allowOnlyOneSubmissionPerUser;
	
	public LocalHighscoreListPrefixConfig(){
		
	}
}

[System.Serializable]
public class LocalHighscoreListPrefixConfigs
{
	public Dictionary<string, LocalHighscoreListPrefixConfig> configs;
	
	public LocalHighscoreListPrefixConfigs(){
		configs = new Dictionary<string, LocalHighscoreListPrefixConfig>();
	}
	
	public void addGroupConfig(string prefix, int maxScores, bool higherIsBetter, bool storeMultipleScoresPerUser, bool allowOnlyOneSubmissionPerUser)
	{
		LocalHighscoreListPrefixConfig me = new LocalHighscoreListPrefixConfig();
		me.prefix = prefix;
		me.maxScores = maxScores;
		me.higherIsBetter = higherIsBetter;
		me.storeMultipleScoresPerUser = storeMultipleScoresPerUser;
		me.allowOnlyOneSubmissionPerUser = allowOnlyOneSubmissionPerUser;
		// Dictionary.Add throws on a duplicate prefix, so each prefix can be added only once,
		// including those from the default configs.
		configs.Add(prefix, me);
	}
}
