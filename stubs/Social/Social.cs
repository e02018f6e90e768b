// Stand-in for Unity's Social API: one local player (see LocalUser); achievements load empty and
// progress reports succeed while signed in, each answered on a later frame.
// EngineHost.onReset signs the player out.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();

        static Social()
        {
            EngineHost.onReset += user.SignOut;
        }

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Later.Run(() => callback(new IAchievement[0]));
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Later.Run(() => callback(user.authenticated));
        }
    }
}
