// Stand-in for the publisher's news SDK: sessions are counted, there is never a creative or a
// more-games page to show, and the support id is made once and kept in PlayerPrefs.
using System;
using UnityEngine;

public static class NoodleNewsClient
{
    public const string SupportIdKey = "NoodleNewsSupportId";

    public static int Sessions;

    // No creative is ever shown, so these are never raised.
#pragma warning disable CS0067
    public static event Action<bool> OnWillShowCreative;
    public static event Action<bool> OnDidDismissCreative;
#pragma warning restore CS0067

    public static void StartSession(string store)
    {
        Sessions++;
        Debug.Log("News: session " + Sessions + " (" + store + "), no creatives");
    }

    public static void ShowCreative()
    {
        Debug.Log("News: no creative to show");
    }

    public static void ShowMoreGames()
    {
        Console.WriteLine("More games: none to show");
    }

    public static string GetSupportIdentifier()
    {
        string id = PlayerPrefs.GetString(SupportIdKey, "");
        if (id == "")
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(SupportIdKey, id);
            PlayerPrefs.Save();
        }
        return id;
    }
}
