// Stand-in for UnityEngine.Events: an event with the calls a scene file would hold (a target object, a
// method name and its arguments; Instantiate points them at the clone).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object[] arguments;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>What the scene file wires in the inspector (host API).</summary>
        public void AddPersistentListener(Object target, string method, params object[] arguments)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.arguments ?? new object[0];
                MethodInfo m = null;
                for (Type t = call.target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == call.method && c.GetParameters().Length == args.Length) { m = c; break; }
                if (m == null) { Debug.LogError("UnityEvent: no method " + call.method + " on " + call.target); continue; }
                try { m.Invoke(call.target, args.Length == 0 ? null : args); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }
    }
}
