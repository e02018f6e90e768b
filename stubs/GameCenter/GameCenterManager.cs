// Stand-in for IOS Native's Game Center manager: Init signs in the same local player as
// Social.localUser and RetrieveFriends finds no friends, each answered on a later frame.
// No score is sent through it (the game uses LeaderboardsManager), so OnScoreSubmitted is never
// raised. EngineHost.onReset signs out and drops the handlers.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GameCenterManager
{
    public static event Action<Result> OnAuthFinished;
    public static event Action<Result> OnFriendsListLoaded;
    public static event Action<GK_LeaderboardResult> OnScoreSubmitted;

    static GameCenterManager()
    {
        FriendsList = new List<string>();
        EngineHost.onReset += () =>
        {
            OnAuthFinished = null;
            OnFriendsListLoaded = null;
            OnScoreSubmitted = null;
            Player = null;
            FriendsList = new List<string>();
        };
    }

    public static GK_Player Player { get; private set; }
    public static List<string> FriendsList { get; private set; }

    public static void Init()
    {
        Later.Run(() =>
        {
            Player = new GK_Player(LocalUser.PlayerId, LocalUser.PlayerName, LocalUser.PlayerName);
            OnAuthFinished?.Invoke(new Result());
        });
    }

    public static void RetrieveFriends()
    {
        Later.Run(() =>
        {
            FriendsList = new List<string>();
            OnFriendsListLoaded?.Invoke(Player != null ? new Result() : new Result(new Error(0, "Not signed in")));
        });
    }

    public static GK_Player GetPlayerById(string playerID)
    {
        return Player != null && Player.Id == playerID ? Player : null;
    }
}
