// Stand-in for Lean Touch's LeanFingerTap: a scene component that calls what the inspector wired to it when
// a finger taps with the required tap count (this game wires UI_InGameTouchPanel.DoubleTap to count 2).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
    public class LeanFingerTap : MonoBehaviour
    {
        /// <summary>The tap count that fires OnTap; 0 fires on every tap.</summary>
        public int RequiredTapCount;
        public LeanFingerEvent OnTap = new LeanFingerEvent();

        void OnEnable() { LeanTouch.OnFingerTap += Tap; }
        void OnDisable() { LeanTouch.OnFingerTap -= Tap; }

        void Tap(LeanFinger finger)
        {
            if (this == null) { LeanTouch.OnFingerTap -= Tap; return; } // destroyed without OnDisable (engine reset)
            if (RequiredTapCount == 0 || finger.TapCount == RequiredTapCount) OnTap.Invoke(finger);
        }
    }

    /// <summary>An event with a finger argument, holding the calls a scene file would wire (target and method).</summary>
    [Serializable]
    public class LeanFingerEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>What the scene file wires in the inspector (host API): a method of target taking a LeanFinger.</summary>
        public void AddPersistentListener(UnityEngine.Object target, string method)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method });
        }

        public void Invoke(LeanFinger finger)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo m = null;
                for (Type t = call.target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] ps = c.GetParameters();
                        if (c.Name == call.method && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(LeanFinger))) { m = c; break; }
                    }
                if (m == null) { Debug.LogError("LeanFingerEvent: no method " + call.method + "(LeanFinger) on " + call.target); continue; }
                try { m.Invoke(call.target, new object[] { finger }); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }
    }
}
