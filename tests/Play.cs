using System;
using System.IO;
using GameHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A player's run of the game with its own save folder, started as the host starts it.</summary>
    public sealed class Play : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "honey-test-" + Guid.NewGuid().ToString("N"));
        public Session Game { get; private set; }

        public Play(double seconds = 3) { Restart(seconds); }

        /// <summary>Quits the app (if running) and starts it again on the same save.</summary>
        public Session Restart(double seconds = 3)
        {
            Game?.Quit();
            Game = new Session(Dir);
            Game.Wait(seconds);
            return Game;
        }

        public string Show(string path = null) { return Game.Show(path); }

        public void Dispose()
        {
            Game?.Quit();
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }
    }
}
