// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform) with no game service: Activate is
// printed, and reports of scores and achievements call back false (not signed in) on a later frame.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        PlayGamesPlatform() { }
        public static PlayGamesPlatform Instance { get { return instance; } }

        public static PlayGamesPlatform Activate()
        {
            Console.WriteLine("[social] Google Play Games activated");
            return instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[social] report score " + score + " to " + board + ": not signed in");
            Fail(callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[social] report achievement " + achievementID + " " + progress + "%: not signed in");
            Fail(callback);
        }

        static void Fail(Action<bool> callback)
        {
            EngineHost.AddTimer(0f, false, () =>
            {
                try { callback?.Invoke(false); }
                catch (Exception ex) { Debug.LogException(ex); }
            }, null);
        }
    }
}

// The game imports these namespaces without using a type from them; one type each makes them exist.
namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata { }
}
