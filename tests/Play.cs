using System;
using System.IO;
using System.Globalization;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A player's run of the game with its own save folder, started as the host starts it.</summary>
    public sealed class Play : IDisposable
    {
        /// <summary>
        /// A fresh folder per instance keeps each test on its own save; Dispose deletes it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "honey-test-" + Guid.NewGuid().ToString("N"));
        public Session Game { get; private set; }

        public Play(double seconds = 3) { Restart(seconds); }

        /// <summary>Quits the app (if running) and starts it again on the same save.</summary>
        public Session Restart(double seconds = 3)
        {
            // The running session quits before a new one opens the same folder, so two sessions
            // never share the save.
            Game?.Quit();
            Game = new Session(Dir);
            // NewPlayer passes 0 here, so nothing waits and a test can set the clock before the
            // game runs.
            Game.Wait(seconds);
            return Game;
        }

        public string Show(string path = null) { return Game.Show(path); }

        /// <summary>Player input lines; a refused one fails the test.</summary>
        public void Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                string answer = Game.Run(line);
                // Any non-empty answer is a refusal and fails the test; only "show" lines may
                // answer with text.
                Assert.True(answer.Length == 0 || line.StartsWith("show"), line + " -> " + answer);
            }
        }

        public void Tap(string finger, double thenWait) { Do("click UI/Tutorial/Panel/" + finger, "wait " + thenWait); }

        /// <summary>
        /// Invariant culture keeps "." as the decimal mark, e.g. (1.5, -2) gives "1.5 -2" on any
        /// machine.
        /// </summary>
        public static string At(Vector3 p) { return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture); }

        /// <summary>A finger drags what stands at one world point onto another.</summary>
        public void Drag(Vector3 from, Vector3 to, double thenWait = 1) { Do("drag " + At(from) + " " + At(to), "wait " + thenWait); }

        /// <summary>The first-play tutorial, as its fingers point (21 steps), from a new save.</summary>
        public void PlayTutorial()
        {
            Game.Wait(16);
            // Finger10, Finger12 and Finger17 are drags, so the tap numbers skip them; the 21
            // steps run Finger0 to Finger20.
            Tap("Finger0", 2); Tap("Finger1", 3); Tap("Finger2", 7);
            Tap("Finger3", 1); Tap("Finger4", 1); Tap("Finger5", 8);
            Tap("Finger6", 1); Tap("Finger7", 1); Tap("Finger8", 1); Tap("Finger9", 2);
            // Positions are read when each drag starts, so they depend on the field the earlier
            // steps left.
            Drag(O_GameFlow.Instance.activeObjectList[0].trans.position, GameScene.Last.tutorialDragPos0.position);
            Tap("Finger11", 4);
            Drag(O_GameFlow.Instance.activeAnimalList[0].trans.position, O_GameFlow.Instance.activeObjectList[0].trans.position, 7);
            Tap("Finger13", 1); Tap("Finger14", 1); Tap("Finger15", 4); Tap("Finger16", 4);
            Drag(O_GameFlow.Instance.activeAnimalList[0].trans.position, O_GameFlow.Instance.activeAnimalList[1].trans.position, 2);
            Tap("Finger18", 4); Tap("Finger19", 1); Tap("Finger20", 15);
        }

        public void Dispose()
        {
            Game?.Quit();
            // Runs after Quit so the session no longer holds the save files.
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
        }
    }
}
