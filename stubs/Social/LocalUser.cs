// Stand-in for the platform's signed-in player (Social.localUser): signing in succeeds on a later
// frame as one local player; SignOut signs out.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser : ILocalUser
    {
        public const string PlayerName = "Local Player";
        public const string PlayerId = "local";

        public bool authenticated { get; private set; }

        public string userName
        {
            get { return authenticated ? PlayerName : string.Empty; }
        }

        public string id
        {
            get { return authenticated ? PlayerId : string.Empty; }
        }

        public void Authenticate(Action<bool> callback)
        {
            Later.Run(() =>
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        public void SignOut()
        {
            authenticated = false;
        }
    }
}
