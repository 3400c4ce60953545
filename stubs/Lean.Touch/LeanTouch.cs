// Stand-in for Lean Touch's LeanTouch and LeanFinger: the scene component that turns the player's touches
// into fingers once a frame (in its Update, so components that read fingers in LateUpdate see this frame's
// state) and reports taps with their tap count. The touches come from the host (the host API below), not
// from UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        /// <summary>1 for a single tap, 2 for the second tap of a double tap, ... (set when the finger lifts as a tap).</summary>
        public int TapCount;
        public Vector2 ScreenPosition;
        /// <summary>Where the finger was the frame before.</summary>
        public Vector2 LastScreenPosition;

        internal Vector2 startScreenPosition;
        internal float startTime;
    }

    public class LeanTouch : MonoBehaviour
    {
        /// <summary>Seconds: the longest press that is a tap, and the longest gap from one tap to the next
        /// press for the two to count as a multi-tap.</summary>
        public const float TapThreshold = 0.25f;
        /// <summary>Screen pixels: the farthest a tap may move, and the farthest apart taps of a multi-tap may be.</summary>
        public const float TapDistance = 50f;

        /// <summary>The fingers touching the screen this frame (a lifted finger is gone the frame it lifts).</summary>
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        /// <summary>A finger lifted as a tap (its TapCount says which tap of a series it is).</summary>
        public static event Action<LeanFinger> OnFingerTap;

        struct Pending { public Vector2 position; public bool held, pressed; }
        static readonly SortedDictionary<int, Pending> pending = new SortedDictionary<int, Pending>();
        static readonly Dictionary<int, (float time, Vector2 position, int count)> lastTaps = new Dictionary<int, (float, Vector2, int)>();
        static int processedFrame = -1;

        // ---- host API ----
        /// <summary>Host API: what finger <paramref name="index"/> does during the next frame, like
        /// Input.SetMouse: held at a screen position (it goes down if it was up, else moves there) or lifted
        /// (at that position). A press and a lift given before one frame still make a (tap) touch.</summary>
        public static void SetFinger(int index, Vector2 screenPosition, bool isHeld)
        {
            pending.TryGetValue(index, out Pending p);
            p.position = screenPosition;
            p.held = isHeld;
            if (isHeld) p.pressed = true;
            pending[index] = p;
        }

        // ---- once a frame, by the LeanTouch in the scene ----
        void Update()
        {
            if (Time.frameCount == processedFrame) return;
            if (Time.frameCount < processedFrame) { Fingers.Clear(); lastTaps.Clear(); } // the engine was reset
            processedFrame = Time.frameCount;
            float now = Time.unscaledTime;

            foreach (LeanFinger f in Fingers) f.LastScreenPosition = f.ScreenPosition;
            var taps = new List<LeanFinger>();
            foreach (KeyValuePair<int, Pending> kv in pending)
            {
                Pending p = kv.Value;
                LeanFinger finger = Fingers.Find(f => f.Index == kv.Key);
                if (finger == null)
                {
                    if (!p.pressed) continue;
                    finger = new LeanFinger { Index = kv.Key, ScreenPosition = p.position, LastScreenPosition = p.position, startScreenPosition = p.position, startTime = now };
                    Fingers.Add(finger);
                }
                else finger.ScreenPosition = p.position;
                if (!p.held)
                {
                    Fingers.Remove(finger);
                    if (IsTap(finger, now)) taps.Add(finger);
                }
            }
            pending.Clear();
            foreach (LeanFinger f in taps) OnFingerTap?.Invoke(f);
        }

        static bool IsTap(LeanFinger finger, float now)
        {
            if (now - finger.startTime > TapThreshold || Vector2.Distance(finger.startScreenPosition, finger.ScreenPosition) > TapDistance) return false;
            finger.TapCount = 1;
            if (lastTaps.TryGetValue(finger.Index, out var last) && finger.startTime - last.time <= TapThreshold
                && Vector2.Distance(last.position, finger.ScreenPosition) <= TapDistance)
                finger.TapCount = last.count + 1;
            lastTaps[finger.Index] = (now, finger.ScreenPosition, finger.TapCount);
            return true;
        }
    }
}
