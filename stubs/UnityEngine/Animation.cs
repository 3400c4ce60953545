// Stand-in for Unity's Animation component playing one clip with animation events (Play Automatically,
// wrap mode Once). There are no curves to sample: what the game sees of a clip is its length and its
// events. When the component is enabled on an active object it plays the clip from the start; as the
// clip's time passes an event's time it calls the event's method by name on every MonoBehaviour of its own
// object, as Unity sends animation events; at the clip's end it stops. Time is the scaled engine clock,
// advanced from EngineHost.Updated (hooked again after EngineHost.Reset, as the tweens do).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An event on a clip: at <see cref="time"/> seconds, call <see cref="functionName"/> (no arguments).</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";

        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class Animation : Behaviour
    {
        // what the scene sets: the clip's length in seconds and its events
        public float clipLength = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        [NonSerialized] float clipTime;
        [NonSerialized] bool playing;
        [NonSerialized] readonly HashSet<AnimationEvent> fired = new HashSet<AnimationEvent>();

        static readonly List<Animation> running = new List<Animation>();

        void OnEnable() { Play(); }
        void OnDisable() { playing = false; }

        /// <summary>Plays the clip from its start.</summary>
        public bool Play()
        {
            clipTime = 0f;
            fired.Clear();
            playing = true;
            EngineHost.Updated -= Tick;
            EngineHost.Updated += Tick;
            if (!running.Contains(this)) running.Add(this);
            return true;
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Animation a in running.ToArray()) a.Advance(dt);
            running.RemoveAll(a => a.destroyed || !a.playing);
        }

        void Advance(float dt)
        {
            if (destroyed || !playing) return;
            if (!isActiveAndEnabled) { playing = false; return; }
            clipTime += dt;
            var due = new List<AnimationEvent>();
            foreach (AnimationEvent e in events)
                if (e != null && !fired.Contains(e) && e.time <= clipTime) due.Add(e);
            due.Sort((p, q) => p.time.CompareTo(q.time));
            foreach (AnimationEvent e in due)
            {
                if (!playing || !isActiveAndEnabled) return;   // an event switched the object off
                fired.Add(e);
                Fire(e.functionName);
            }
            if (clipTime >= clipLength) playing = false;
        }

        void Fire(string method)
        {
            bool received = false;
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb.destroyed || EngineHost.FindMethod(mb.GetType(), method, 0) == null) continue;
                received = true;
                EngineHost.Send(mb, method);
            }
            if (!received) Debug.LogError("'" + name + "' AnimationEvent '" + method + "' has no receiver! Are you missing a component?");
        }
    }
}
