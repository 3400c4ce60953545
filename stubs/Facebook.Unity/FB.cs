// Stand-in for the Facebook SDK (Facebook.Unity.FB) with no Facebook app: Init initializes and calls
// back on a later frame; ActivateApp (the install/launch analytics event) is printed with "[facebook]".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>Every call the game made, in order (host/tests may read it).</summary>
        public static readonly List<string> Asked = new List<string>();

        public static bool IsInitialized { get; private set; }

        // A fresh process starts uninitialized.
        static FB() { EngineHost.Resetting += () => IsInitialized = false; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Ask("Init");
            if (IsInitialized) return;
            IsInitialized = true;
            EngineHost.AddTimer(0f, false, () =>
            {
                try { onInitComplete?.Invoke(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }, null);
        }

        public static void ActivateApp() { Ask("ActivateApp"); }

        static void Ask(string what)
        {
            Asked.Add(what);
            Console.WriteLine("[facebook] " + what);
        }
    }
}
