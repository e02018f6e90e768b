/*
 * Fills a names and scores display from cloud leaderboards or the local high score list, and
 * handles Game Center login and friends. Each request sets lastRequestedBoard to an id built from
 * family, seed and page, and pushes waitTime half a second ahead. Replies, which can arrive later
 * in callbacks, append a ReturnData to scoreReturnData. Update waits for waitTime, shows only the
 * queued entry whose id matches the latest request, then empties both the queue and the id, so
 * replies to older requests are dropped. Game Center callbacks record login state in
 * LocalHighscoreListManager, store friend names and trigger resubmission of pending scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

public class GamecenterHandler : MonoBehaviour
{
	public bool simConnectedInEditor = false;
    /// <summary>
    /// instance is assigned in Start, so it refers to this object only after Start has run.
    /// </summary>
    [Space(20)]
    public static GamecenterHandler instance;
    
    public GameObject notConnectedAdvisory;
    [SerializeField]
    public TMPro.TextMeshPro namesDisplay, scoresDisplay;
    public GameLeaderboardObject leaderboardsDisplay;
    public TypeShiftManager manager;
    public waitingAnimator idler;

    public LocalHighscoreListManager localScores;

    /// <summary>
    /// setLoggedIntoGamecenter keeps this equal to LocalHighscoreListManager.loggedIntoService.
    /// </summary>
    public bool loggedIntoGameCenter = false;
    public bool friendsListLoaded = false;

    /// <summary>
    /// The page loaders set this when rows exist beyond the current page, and clear it at the start
    /// of each request.
    /// </summary>
    public bool morePages = false;

    /// <summary>
    /// Key of the latest request: family + seed + page number. For family "words", seed "17" and
    /// page 2 it is "words172". Update shows only queued data with this id and then clears it.
    /// </summary>
    public string lastRequestedBoard = "";

    /// <summary>
    /// The request methods and their callbacks fill this, and Update empties it.
    /// </summary>
    public List<ReturnData> scoreReturnData = new List<ReturnData>();

    /// <summary>
    /// Update shows no queued data while Time.time is below this value.
    /// </summary>
    public float waitTime = 0;

    public GameObject gcButton;

    /// <summary>
    /// Hides the button, then shows it if either login flag is set or if the stored score for the
    /// daily seed at offset 0 lies from 0 up to but not including 90000.
    /// </summary>
    public void setupGCShowingButtons()
    {
        gcButton.SetActive(false);

        if (loggedIntoGameCenter || UnityEngine.Social.localUser.authenticated || (manager.dailyHighscores.getScore(MyRandom.getDailySeed(0)) >= 0 && manager.dailyHighscores.getScore(MyRandom.getDailySeed(0)) < 90000))
            gcButton.SetActive(true);
    }
    
    //Get the scores for me and my friends from the cloud leaderboard and save them to the local high score list.
    //When done, queue the first page of the local list to be shown on screen.
    public void getAndSyncLeaderboard(string family, string seed, string playerColor = "", int pageSize = 10)
    {
        idler.show();

        waitTime = Time.time + 0.5f;
        // This always asks for page 0, so the id ends in "0" and the reply shows the first page of
        // the merged local list.
        lastRequestedBoard = family + seed + "0";
        morePages = false;

        // Fetches ranks from 1 up to NUM_FRIENDS_TO_LOAD, limited to the friends list, and merges
        // every returned record into the local list.
        localScores.cloudLeaderboardsManager.GetLeaderboard(
            seed,
            family,
            1,
            LocalHighscoreListManager.NUM_FRIENDS_TO_LOAD,
            LocalHighscoreListManager.SCORE_PLATFORM_FOR_SYNC,
            LocalHighscoreListManager.Friends_List.getFriendsList(),
            results => {
                bool success = results.Success;
                string message = results.Message;
                System.Collections.ArrayList records = results.Records;

                if (success)
                {
                    int counter = 0;
                    foreach (LeaderboardRecord record in records)
                    {
                        counter++;

                        // The player's own record is stored under CURRENT_LOCAL_USER. Every other
                        // record is stored under the friend display name found for its user id.
                        if (record.UserId == LocalHighscoreListManager.serviceAlias)
                        {
                            localScores.submitScore(
                                record.Score,
                                LocalHighscoreListManager.CURRENT_LOCAL_USER,
                                family,
                                seed,
                                record.Provider
                                );
                        }
                        else
                        {
                            localScores.submitScore(
                                record.Score,
                                LocalHighscoreListManager.Friends_List.getDisplayName(record.UserId),
                                family,
                                seed,
                                record.Provider
                                );
                        }

                        if (LocalHighscoreListManager.verbose)
                            Debug.Log("Added Record " + counter + ": " + record.UserName + " - " + record.Score);
                    }

                    LocalHighscoreList list = localScores.getScores(family, seed);
                    
                    ReturnData data = new ReturnData();
                    data.id = family + seed + "0";
                    if (list != null)
                    {
                        list.myGroup.saveGroup();
                        data.scores = list.toStringScoresOnly(playerColor, 0, pageSize);
                        data.names = list.toStringNamesOnly(playerColor, 0, pageSize);

                        // With pageSize 10, an 11th merged score sets morePages. The page buttons
                        // are refreshed only in that case.
                        if (list.scores.Count > pageSize)
                        {
                            morePages = true;
                            leaderboardsDisplay.updatePageButtonsActive();
                        }
                    }
                    else
                        data.names = "no scores";
                    
                    scoreReturnData.Add(data);
                    idler.hide();
                }
                else
                {
                    // A failed sync shows the local list as it stands.
                    getLocalPage(family, seed, playerColor, 0, pageSize);
                    idler.hide();
                }
            });
    }
    /// <summary>
    /// Builds one page of the local list without a network call. It uses the same id form as cloud
    /// pages, so Update handles both alike.
    /// </summary>
    public void getLocalPage(string family, string seed, string playerColor = "", int page = 0, int pageSize = 10)
    {
        waitTime = Time.time + 0.5f;
        LocalHighscoreList list = localScores.getScores(family, seed);
        lastRequestedBoard = family + seed + page;
        morePages = false;

        ReturnData data = new ReturnData();
        data.id = family + seed + page;
        if (list != null)
        {
            data.scores = list.toStringScoresOnly(playerColor, page, pageSize);
            data.names = list.toStringNamesOnly(playerColor, page, pageSize);

            // Rows exist past this page when the count exceeds (page + 1) * pageSize. With 25
            // scores and pageSize 10, page 1 tests 25 > 20 and sets morePages, while page 2 tests
            // 25 > 30 and does not.
            if (list.scores.Count > (page * pageSize) + pageSize)
            {
                morePages = true;
                leaderboardsDisplay.updatePageButtonsActive();
            }
        }
        else
            data.names = "no scores";

        scoreReturnData.Add(data);
    }
    //Get the next set of scores on the leaderboard, parse the names and scores and queue them for display
    public void getAndDisplayLeaderboard (string family, string seed, string playerColor = "", int page = 0, int pageSize = 10)
    {
        idler.show();

        waitTime = Time.time + 0.5f;
        
        // Without a cloud login, "no internet" is written straight to namesDisplay and nothing is
        // queued, so lastRequestedBoard keeps its earlier value.
        if (!localScores.cloudLeaderboardsManager.loggedIn())
        {
            namesDisplay.text = "no internet";
            idler.hide();
            return;
        }
        
        lastRequestedBoard = family + seed + page;

        // Asks for pageSize + 1 rows starting at rank page * pageSize + 1; for page 1 and pageSize
        // 10 that is ranks 11 to 21. Only the first pageSize rows are printed, and the extra one
        // only sets morePages. Unlike the sync request, this passes no friends list.
        localScores.cloudLeaderboardsManager.GetLeaderboard(
            seed,
            family,
            (page * pageSize) + 1,
            pageSize + 1,
            LocalHighscoreListManager.SCORE_PLATFORM_FOR_SYNC,
            null,
            results =>
            {
                bool success = results.Success;
                string message = results.Message;
                System.Collections.ArrayList records = results.Records;
                
                Debug.Log((success ? "Success received" : "Failed!") + " with message: " + message);

                ReturnData data = new ReturnData();
                data.id = family + seed + page;
                morePages = false;
                
                if (success)
                {
                    string printVal = string.Empty;
                    string printName = string.Empty;
                    string printScore = string.Empty;

                    int printCounter = 0;

                    Debug.Log("List len: " + records.Count);
                    foreach (LeaderboardRecord record in records)
                    {
                        // printCounter counts only non-null records, so a page prints at most
                        // pageSize of them.
                        if (printCounter <= pageSize - 1)
                        {
                            if (record != null)
                                printCounter++;

                            // Newlines go between entries, never before the first.
                            if (printVal != string.Empty)
                            {
                                printVal += "\n";
                                printName += "\n";
                                printScore += "\n";
                            }

                            Debug.Log(record.UserId + " " + printCounter + ", " + pageSize + "----");

                            // The player's rows read "You", wrapped in a TextMesh Pro color tag
                            // when playerColor is given. Every score is formatted by
                            // MyRandom.secsToString.
                            if (record.UserId == LocalHighscoreListManager.serviceAlias)
                            {
                                if (playerColor != string.Empty)
                                {
                                    printVal += "<#" + playerColor + ">You, " + MyRandom.secsToString(record.Score) + "</color>";
                                    printName += "<#" + playerColor + ">You</color>";
                                    printScore += "<#" + playerColor + ">" + MyRandom.secsToString(record.Score) + "</color>";
                                }
                                else
                                {
                                    printVal += "You, " + MyRandom.secsToString(record.Score);
                                    printName += "You";
                                    printScore += MyRandom.secsToString(record.Score);
                                }
                            }
                            else
                            {
                                printVal += LocalHighscoreListManager.Friends_List.getDisplayName(record.UserId) + ", " + MyRandom.secsToString(record.Score);
                                printName +=  LocalHighscoreListManager.Friends_List.getDisplayName(record.UserId) ;
                                printScore += MyRandom.secsToString(record.Score);
                            }
                        }
                        else
                            morePages = true;
                           
                    }
                    
                        Debug.Log("Printing " + family + " " + seed + " scores:\n" + printVal);

                    data.names = printName;
                    data.scores = printScore;

                    // An empty page from a successful call shows "no scores"; a failed call shows
                    // "no internet" instead.
                    if (data.names == string.Empty)
                        data.names = "no scores";

                    leaderboardsDisplay.updatePageButtonsActive();
                }
                else
                    data.names = "no internet";

                scoreReturnData.Add(data);
                idler.hide();
            });
    }
    #region gcStuff
    /// <summary>
    /// Rebuilds the stored friend names only when Game Center's friend count differs from the
    /// stored count. It adds an alias and display name for each friend, then saves the list once.
    /// friendsListLoaded is set on every success, even when nothing changed.
    /// </summary>
    void OnFriendsListLoaded(SA.Common.Models.Result result)
    {
        Debug.Log("OnFriendsListLoaded");
        if (result.IsSucceeded)
        {
            Debug.Log("OnFriendsListLoadedSuccess");

            if (GameCenterManager.FriendsList.Count != LocalHighscoreListManager.numFriendsInList())
            {
                int saveCounter = 0;
                foreach (string id in GameCenterManager.FriendsList)
                {
                    GK_Player player = GameCenterManager.GetPlayerById(id);

                    Debug.Log("Found Friend: " + player.Alias + " / " + player.DisplayName);

                    LocalHighscoreListManager.AddNameToFriendsList(player.Alias, player.DisplayName);

                    saveCounter++;
                }

                LocalHighscoreListManager.saveFriendsNameList();
            }
            
            friendsListLoaded = true;
        } else {
            Debug.Log("load friends error: " + result.Error.Message);
        }
    }
    #endregion
    

    #region gcStuff
    /// <summary>
    /// On success this marks the login, asks Game Center for friends (the reply arrives in
    /// OnFriendsListLoaded) and updates the button. On failure it clears the login state.
    /// </summary>
    void OnAuthFinished(SA.Common.Models.Result res)
    {
        if (res.IsSucceeded)
        {
            setLoggedIntoGamecenter(true);

            GameCenterManager.RetrieveFriends();


            string id = "Player auth ID: " + GameCenterManager.Player.Id + "\n" + "Alias: " + GameCenterManager.Player.Alias;

            setupGCShowingButtons();
        }
        else
        {
            Debug.Log("Player auth failed");

            setLoggedIntoGamecenter(false);
        }
    }
    #endregion

    /// <summary>
    /// Resets the login flags and the queue before any request can add data.
    /// </summary>
    void Awake()
    {
        loggedIntoGameCenter = false;
        friendsListLoaded = false;

        scoreReturnData = new List<ReturnData>();
        waitTime = 0;
    }

    void Start()
    {
        instance = this;
    }

    //If the delay period for retrieving data from the servers has expired, then take the latest retrieved data and display it
    void Update ()
    {
        // Queued replies are held until waitTime has passed. After that the first entry with the
        // matching id is shown, and every entry is discarded.
        if (scoreReturnData != null && scoreReturnData.Count > 0 && Time.time > waitTime)
        {
            Debug.Log(lastRequestedBoard + "_____" + scoreReturnData.Count);
            foreach (ReturnData data in scoreReturnData)
            {
                if (data.id == lastRequestedBoard)
                {
                    Debug.Log(data.id + " / / / / " + lastRequestedBoard);
                    scoresDisplay.text = data.scores;
                    namesDisplay.text = data.names;

                    break;
                }
            }

            scoreReturnData.Clear();
            lastRequestedBoard = string.Empty;
            Debug.Log("Set - " + lastRequestedBoard);
        }
    }

    #region gcStuff
    /// <summary>
    /// Handlers are registered and Init is called only while loggedIntoGameCenter is false;
    /// OnAuthFinished then sets the login state.
    /// </summary>
    public void initGamecenter()
    {
        //Initialize the Game Center platform.
        if (!loggedIntoGameCenter)
        {
            GameCenterManager.OnAuthFinished += OnAuthFinished;
            GameCenterManager.OnFriendsListLoaded += OnFriendsListLoaded;
            GameCenterManager.OnScoreSubmitted += OnScoreSubmited;

            GameCenterManager.Init();
        }
    }
    #endregion
    #region gcStuff
    /// <summary>
    /// pauseStatus false means the app has resumed. Scores are checked for resubmission only when a
    /// login flag is set.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            if (loggedIntoGameCenter || 
                UnityEngine.Social.localUser.authenticated)
                localScores.checkForScoresToReSubmit();
        }
    }
    #endregion

    #region gcStuff
    private void OnScoreSubmited (GK_LeaderboardResult result) {
    }
    #endregion

    #region gcStuff
    /// <summary>
    /// Writes the same value to the local flag and to LocalHighscoreListManager.loggedIntoService,
    /// then checks for scores to resubmit after both success and failure.
    /// </summary>
    void setLoggedIntoGamecenter(bool loggedIn)
    {
        loggedIntoGameCenter = LocalHighscoreListManager.loggedIntoService = loggedIn;

        localScores.checkForScoresToReSubmit();
    }
    #endregion

    /// <summary>
    /// One queued page of leaderboard text. Update compares id with lastRequestedBoard; combined is
    /// never filled here.
    /// </summary>
    public struct ReturnData
    {
        public string names, scores, combined, id;
    }
}
