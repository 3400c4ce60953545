// Stand-in for Unity's runtime services: coroutines and yield instructions, Time (the simulated clock),
// Input (fed by the host), Debug (stderr), Application, Screen, scene loading, AudioSource (play state
// only, no sound output).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int startFrame;
        internal bool done, stepping;
        internal Coroutine(MonoBehaviour owner) { this.owner = owner; }
        internal void Stop() { done = true; EngineHost.Unlist(this); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Each call moves the clock one fixed step of 1/targetFrameRate, or 1/60 when that is zero
        /// or less (1/30 s at 30 fps), scaled by timeScale. Unity instead measures the real time
        /// that passed between frames.
        /// </summary>
        internal static void Advance()
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            unscaledDeltaTime = 1f / fps;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            frameCount++;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly bool[] held = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // host API: what the player's hand does during the next frame
        public static void SetMouse(Vector2 screenPosition, bool isHeld)
        {
            mousePosition = screenPosition;
            if (!isHeld && held[0]) up[0] = true;
            held[0] = isHeld;
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void EndFrame() { Array.Clear(up, 0, 3); keysDown.Clear(); }
        internal static void Reset() { EndFrame(); Array.Clear(held, 0, 3); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        /// <summary>
        /// This is always false here, whereas Unity returns true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            EngineHost.ExceptionCount++;
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Korean = 23 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 60;
        /// <summary>
        /// This is fixed at Android in this stub, whereas Unity reports the platform that is
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>The device language; the host may set it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string identifier { get { return "com.norvelix.honeyisland"; } }
        /// <summary>The save folder; the host sets it from --data.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        /// <summary>What the player sees when a link opens: the URL, printed.</summary>
        public static event Action<string> UrlOpened;
        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
            UrlOpened?.Invoke(url);
        }
        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void LoadLevel(string name) { EngineHost.RequestLoad(EngineHost.SceneIndex(name), false); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(EngineHost.SceneIndex(name), true); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here and dpi is fixed, whereas in Unity they are read-only
        /// and come from the real display.
        /// </summary>
        public static int width { get; set; } = 1242;
        public static int height { get; set; } = 2208;
        public static float dpi { get { return 401f; } }
        public static int sleepTimeout { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public float volume = 1f;
        /// <summary>
        /// After Play, isPlaying stays true until Stop is called, whereas Unity clears it when a
        /// clip that does not loop ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineHost.RequestLoad(sceneBuildIndex, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestLoad(EngineHost.SceneIndex(sceneName), true); }
    }
}
