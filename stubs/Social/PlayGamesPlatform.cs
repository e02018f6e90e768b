// Stand-in for the Google Play Games plug-in's platform: it fronts the local sign-in of Social.localUser.
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration carries no options in this stand-in: nothing to apply.
        }

        public static PlayGamesPlatform Activate()
        {
            return instance;
        }

        public void SignOut()
        {
            ((LocalUser)Social.localUser).SignOut();
        }

        public string GetUserDisplayName()
        {
            return Social.localUser.userName;
        }

        public string GetUserId()
        {
            return Social.localUser.id;
        }
    }
}
