// Stand-in for DOTween's core (DG.Tweening): a tween eases a value from the start it reads on its first
// update to its end value over its duration, on the engine clock (Time.deltaTime, run from
// EngineHost.Updated), with loops, callbacks and auto-kill; a tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, OutCubic, InOutCubic, InQuart, OutQuart, OutExpo, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        /// <summary>Called once when the last loop ends (the game adds to it with +=).</summary>
        public TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal readonly object target;
        internal readonly float duration;
        readonly Func<Action<float>> setup;   // reads the start value, returns the setter for an eased 0..1 position
        Action<float> apply;
        internal Ease ease = Ease.OutQuad;    // DOTween's default ease
        internal int loops = 1;               // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        float elapsed;                        // time into the current loop
        int completedLoops;
        bool started, paused, complete;
        internal bool killed;

        internal Tween(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops == 0 ? 1 : loops; this.loopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        /// <summary>Called each time a loop ends, the last one included.</summary>
        public Tween OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public bool IsPlaying() { return !killed && !paused && !complete; }

        bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }
        bool Infinite { get { return loops < 0 && duration > 0f; } }

        internal void Update(float dt)
        {
            if (killed) return;
            if (TargetGone) { killed = true; return; }
            if (paused || complete) return;
            if (!started) { started = true; apply = setup(); }
            elapsed += dt;
            while (!killed && !complete)
            {
                if (duration > 0f && elapsed < duration) { Apply(elapsed / duration); return; }
                Apply(1f);
                completedLoops++;
                if (Infinite || completedLoops < loops)
                {
                    elapsed = duration > 0f ? elapsed - duration : 0f;
                    Call(onStepComplete);
                    if (duration <= 0f) return;
                }
                else Finish();
            }
        }

        // position p (0..1) within the current loop; a Yoyo loop runs odd loops backwards
        void Apply(float p)
        {
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(Eases.Evaluate(ease, backwards ? 1f - p : p));
        }

        void Finish()
        {
            complete = true;
            Call(onStepComplete);
            Call(onComplete);
            if (autoKill) killed = true;
        }

        static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        /// <summary>Stops the tween; with complete, first jumps to its end and fires its callbacks.</summary>
        internal void Kill(bool completeFirst)
        {
            if (killed) return;
            if (completeFirst && !complete && !Infinite && !TargetGone)
            {
                if (!started) { started = true; apply = setup(); }
                completedLoops = loops - 1;
                Apply(1f);
                completedLoops = loops;
                Finish();
            }
            killed = true;
        }

        /// <summary>Plays again from the start; the start value is read again on the next update.</summary>
        internal void Restart()
        {
            if (killed) return;
            elapsed = 0f; completedLoops = 0; started = false; paused = false; complete = false;
        }

        internal void Pause() { paused = true; }
    }

    /// <summary>The live tweens, advanced once a frame from EngineHost.Updated.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> active = new List<Tween>();

        internal static void Add(Tween t)
        {
            // EngineHost.Reset() clears its events: hook again (removing first keeps one subscription).
            EngineHost.Updated -= Tick;
            EngineHost.Updated += Tick;
            active.Add(t);
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in active.ToArray()) t.Update(dt);
            active.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }
    }

    /// <summary>The standard easing curves, by name.</summary>
    internal static class Eases
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: t *= 2f; return t < 1f ? 0.5f * t * t : -0.5f * ((t - 1f) * (t - 3f) - 1f);
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic: t *= 2f; if (t < 1f) return 0.5f * t * t * t; t -= 2f; return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return 1f - t * t * t * t;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                default: return t;
            }
        }
    }
}
