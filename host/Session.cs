// The start: does the engine's part for this game, as the Unity player would. It registers the scenes
// (built in code, as their scene files would hold them), runs frames on the engine stand-in, and turns a
// player's input (click, touch, drag, back, pause ...) into what Unity would deliver to the scripts.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameHost
{
    public class Session
    {
        public string DataDir { get; }
        public bool Paused { get; private set; }
        public bool Ended { get; private set; }
        readonly PlayerInput input = new PlayerInput();

        static Session current;

        public Session(string dataDir)
        {
            current?.Quit();
            current = this;
            DataDir = Path.GetFullPath(dataDir);
            EngineHost.Reset();
            // A fresh process starts with the game's static registry of placement colliders empty; the reset
            // forgets the old objects without their OnDisable, which is what would take them out of it.
            O_GameFlow.SetRangeColliderList.Clear();
            Application.persistentDataPath = DataDir;
            StartClock();
            Scenes.Register();
            EngineHost.LoadScene(0);
        }

        /// <summary>Plays the given seconds of game time, frame by frame (while paused, only the clock moves).</summary>
        public void Wait(double seconds)
        {
            if (Paused) { EngineHost.AdvanceClock(seconds); return; }
            int frames = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < frames && !Ended; i++) Frame();
        }

        public static int FrameRate { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; } }

        public void Frame()
        {
            if (Ended) return;
            EngineHost.Frame();
            if (EngineHost.QuitRequested) Quit();
        }

        public string Click(string path) { return Act(() => input.Click(path)); }
        public string Touch(float x, float y) { return Act(() => input.Touch(new Vector2(x, y), this), false); }
        public string Drag(float x1, float y1, float x2, float y2) { return Act(() => input.Drag(new Vector2(x1, y1), new Vector2(x2, y2), this), false); }
        public string Pinch(float x, float y, float from, float to) { return Act(() => input.Pinch(new Vector2(x, y), from, to, this), false); }
        public string Back()
        {
            return Act(() => { Input.PressKey(KeyCode.Escape); return null; });
        }

        string Act(Func<string> action, bool thenFrame = true)
        {
            if (Ended) return "the game has ended";
            if (Paused) return "the game is paused";
            string refused = action();
            if (refused == null && thenFrame) Frame();
            return refused;
        }

        public void Pause()
        {
            if (Paused || Ended) return;
            EngineHost.Broadcast("OnApplicationPause", true);
            Paused = true;
        }

        public void Resume()
        {
            if (!Paused || Ended) return;
            Paused = false;
            EngineHost.Broadcast("OnApplicationPause", false);
        }

        public void Quit()
        {
            if (Ended) return;
            EngineHost.Broadcast("OnApplicationQuit");
            Ended = true;
            Directory.CreateDirectory(DataDir);
            File.WriteAllText(ClockFile, EngineHost.Now.ToBinary().ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Real time never runs backwards: the simulated clock of the last run may have run ahead of
        /// the wall clock (waits take less than their game time), so a start on that save goes on from where
        /// the last run quit if that is later than now (times the game saved, such as the quit time, stay past).</summary>
        void StartClock()
        {
            if (!File.Exists(ClockFile)) return;
            if (!long.TryParse(File.ReadAllText(ClockFile), NumberStyles.Integer, CultureInfo.InvariantCulture, out long binary)) return;
            DateTime last = DateTime.FromBinary(binary);
            if (last > EngineHost.Now) EngineHost.SetClock(last);
        }

        string ClockFile { get { return Path.Combine(DataDir, "clock.txt"); } }

        public string Show(string path = null) { return ScreenText.Show(path); }

        /// <summary>One line of player input. Returns what the player sees in answer (may be empty).</summary>
        public string Run(string line)
        {
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return "";
            try
            {
                switch (w[0])
                {
                    case "wait": Wait(Num(w, 1)); return "";
                    case "show": return Show(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null);
                    case "click": return Click(string.Join(" ", w.Skip(1))) ?? "";
                    case "touch": return Touch(Num(w, 1), Num(w, 2)) ?? "";
                    case "drag": return Drag(Num(w, 1), Num(w, 2), Num(w, 3), Num(w, 4)) ?? "";
                    case "pinch": return Pinch(Num(w, 1), Num(w, 2), Num(w, 3), Num(w, 4)) ?? "";
                    case "back": return Back() ?? "";
                    case "pause": Pause(); return "";
                    case "resume": Resume(); return "";
                    case "quit": Quit(); return "";
                    default: return "unknown command: " + w[0] + " (wait S, show [PATH], click PATH, touch X Y, drag X1 Y1 X2 Y2, pinch X Y D1 D2, back, pause, resume, quit)";
                }
            }
            catch (FormatException) { return "bad number in: " + line; }
            catch (IndexOutOfRangeException) { return "missing argument in: " + line; }
        }

        static float Num(string[] w, int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
    }
}
