// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces: the signed-in player and achievements.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        bool completed { get; }
    }
}
