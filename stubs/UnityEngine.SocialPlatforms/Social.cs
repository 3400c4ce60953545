// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser) with no
// game service to sign in to: the local user is not signed in, Authenticate calls back with false on a
// later frame, and the achievement and leaderboard screens are printed with "[social]".
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[social] sign-in asked: not signed in");
            EngineHost.AddTimer(0f, false, () =>
            {
                try { callback?.Invoke(false); }
                catch (Exception ex) { Debug.LogException(ex); }
            }, null);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        public static void ShowAchievementsUI() { Console.WriteLine("[social] show achievements"); }
        public static void ShowLeaderboardUI() { Console.WriteLine("[social] show leaderboard"); }
    }
}
