// Stand-in for the Unity player loop. It is the engine's own part, driven by the host program: it sends
// the messages in Unity's order (Awake and OnEnable on activation, Start before the first Update, Update,
// coroutines, LateUpdate, end of frame, Destroy), runs the one simulated clock, and loads scenes that the
// host registers and builds in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool loading;
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static AsyncOperation pendingLoad;
        static DateTime wallStart = DateTime.Now;
        static double clockSeconds;
        static int loadingScene = -1;

        /// <summary>Called after Update each frame (tweens), before coroutines resume.</summary>
        public static event Action Updated;
        /// <summary>Called at the physics point of each frame (2D overlaps and trigger messages).</summary>
        public static event Action PhysicsStep;
        /// <summary>Raised by Reset: stand-ins with process-wide state (SDK events, init flags) forget it.</summary>
        internal static event Action Resetting;

        public static int ExceptionCount { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static int ActiveSceneIndex { get; private set; } = -1;
        public static DateTime Now { get { return wallStart.AddSeconds(clockSeconds); } }
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        // ---- host API ----
        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        public static string SceneName(int index) { return scenes[index].name; }
        public static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
        public static void SetClock(DateTime now) { wallStart = now; clockSeconds = 0; }
        /// <summary>Time passes with no frames (the app is paused or closed).</summary>
        public static void AdvanceClock(double seconds) { clockSeconds += seconds; }

        /// <summary>Forgets every object, scene and timer: a fresh process (the save stays on disk).</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in roots.ToArray()) DestroyNow(go, false);
            roots.Clear(); pendingDestroy.Clear(); startQueue.Clear(); coroutines.Clear(); timers.Clear();
            scenes.Clear(); pendingLoad = null; loading = false; loadingScene = -1; ActiveSceneIndex = -1;
            Updated = null; PhysicsStep = null; QuitRequested = false; ExceptionCount = 0;
            wallStart = DateTime.Now; clockSeconds = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in roots.ToArray()) if (!go.keptOnLoad) DestroyNow(go, true);
            ActiveSceneIndex = index;
            loadingScene = index;
            var kept = new HashSet<GameObject>(roots);
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; loadingScene = -1; }
            foreach (GameObject go in roots.ToArray()) if (!kept.Contains(go)) Activate(go);
        }

        internal static AsyncOperation RequestLoad(int index, bool async)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return null; }
            pendingLoad = new AsyncOperation { sceneIndex = index };
            if (!async) pendingLoad.allowSceneActivation = true;
            return pendingLoad;
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance();
            clockSeconds += Time.unscaledDeltaTime;
            RunStarts();
            // The physics step and the WaitForFixedUpdate resumes run exactly once per frame in
            // this stub, whereas Unity runs them at its fixed timestep, which can come zero, one
            // or several times in a single frame.
            PhysicsStep?.Invoke();
            Resume(c => c.wait is WaitForFixedUpdate);
            // Only Update and LateUpdate are sent per frame in this stub and no FixedUpdate
            // message is ever sent by Frame, whereas Unity calls FixedUpdate on each enabled
            // MonoBehaviour at every fixed step.
            foreach (Behaviour b in Live()) if (b.started && b is MonoBehaviour) Send(b, "Update");
            RunTimers();
            Updated?.Invoke();
            Resume(c => c.wait == null || (c.wait is WaitForSeconds && Time.time >= c.resumeAt)
                || (c.wait is Coroutine other && other.done) || (c.wait is AsyncOperation op && op.isDone));
            foreach (Behaviour b in Live()) if (b.started && b is MonoBehaviour) Send(b, "LateUpdate");
            FlushDestroy();
            Input.EndFrame();
            PlayerPrefs.Flush();
            if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                if (op.allowSceneActivation)
                {
                    pendingLoad = null;
                    LoadScene(op.sceneIndex);
                    op.progress = 1f; op.isDone = true;
                }
                else op.progress = 0.9f;
            }
        }

        /// <summary>Sends a message with arguments to every live MonoBehaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in Live()) if (b is MonoBehaviour) Send(b, message, args);
            PlayerPrefs.Flush();
        }

        // ---- objects ----
        internal static void Register(GameObject go)
        {
            if (go.transform.parent == null && !roots.Contains(go)) roots.Add(go);
            go.sceneIndex = loadingScene >= 0 ? loadingScene : ActiveSceneIndex;
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in roots.ToArray()) Gather(go.transform, list);
            return list;
        }
        static void Gather(Transform t, List<Behaviour> list)
        {
            if (!t.gameObject.activeSelfFlag) return;
            foreach (Component c in t.gameObject.components)
                if (c is Behaviour b && b.enabledFlag && !b.destroyed) list.Add(b);
            foreach (Transform child in t.children) Gather(child, list);
        }
        static IEnumerable<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (!activeOnly || child.gameObject.activeSelfFlag)
                    foreach (GameObject g in Subtree(child.gameObject, activeOnly)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (GameObject g in Subtree(go, true).ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray()) if (c is Behaviour b && !b.destroyed) Awaken(b);
            }
        }
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.destroyed && b.gameObject.activeInHierarchy) EnableBehaviour(b);
        }
        internal static void EnableBehaviour(Behaviour b)
        {
            Send(b, "OnEnable");
            if (!b.started && !b.startQueued) { b.startQueued = true; startQueue.Add(b); }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go, true).ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken && !b.destroyed)
                    {
                        if (b.enabledFlag) Send(b, "OnDisable");
                        if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                    }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Behaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started) continue;
                    if (!b.isActiveAndEnabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj) { DestroyNow(obj, true); }
        static void DestroyNow(Object obj, bool messages)
        {
            if (obj is GameObject go)
            {
                if (messages && go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in Subtree(go, false).ToArray())
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (messages && c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                        Forget(c);
                    }
                    g.destroyed = true;
                }
                Transform t = go.transform;
                if (t.parentT != null) t.parentT.children.Remove(t);
                else roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject, messages); return; }
                if (messages && c is Behaviour b && b.awoken)
                {
                    if (b.enabledFlag && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); timers.RemoveAll(t => t.invoke != null && t.invoke.target == mb); }
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name + argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[(type, name + argCount)] = found;
            return found;
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return;
            Call(b, m, args);
        }

        static void Call(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(b, args.Length == 0 ? null : args);
                if (r is IEnumerator e && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner);
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && (routine == null || c.stack.Contains(routine))) c.Stop();
        }
        internal static void Unlist(Coroutine c) { coroutines.Remove(c); }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.stepping && c.startFrame != Time.frameCount && ready(c)) Step(c);
        }

        static void Step(Coroutine co)
        {
            co.stepping = true;
            co.startFrame = Time.frameCount;
            try
            {
                while (!co.done)
                {
                    IEnumerator top = co.stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
                    if (!more)
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) { co.Stop(); return; }
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = y is YieldInstruction || y is AsyncOperation ? y : null;
                    if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                    if (y is Coroutine other && other.done) continue;
                    return;
                }
            }
            finally { co.stepping = false; }
        }

        // ---- timers (Invoke, delayed Destroy) ----
        internal class Timer { public float at; public bool scaled; public Action action; public InvokeCall invoke; }
        internal static void AddTimer(float delay, bool scaled, Action action, InvokeCall invoke)
        {
            timers.Add(new Timer { at = (scaled ? Time.time : Time.unscaledTime) + delay, scaled = scaled, action = action, invoke = invoke });
        }
        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if ((t.scaled ? Time.time : Time.unscaledTime) < t.at) continue;
                timers.Remove(t);
                if (t.action != null) t.action();
                else if (!t.invoke.target.destroyed)
                {
                    MethodInfo m = FindMethod(t.invoke.target.GetType(), t.invoke.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + t.invoke.target.GetType().Name + "." + t.invoke.method + " couldn't be called.");
                    else Call(t.invoke.target, m, new object[0]);
                }
            }
        }

        // ---- lookup for the host ----
        /// <summary>The object at a path of names from a root, e.g. "UI/Panel/Button"; among children of the
        /// same name, "Row(Clone)[2]" is the third.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<Transform> level = roots.Select(r => r.transform);
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int nth = 0, open = part.LastIndexOf('[');
                if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out nth)) name = part.Substring(0, open);
                found = level.Where(t => t.name == name).Skip(nth).FirstOrDefault();
                if (found == null) return null;
                level = found.children;
            }
            return found?.gameObject;
        }
        public static string PathOf(Transform t)
        {
            IEnumerable<Transform> siblings = t.parent == null ? roots.Select(r => r.transform) : t.parent.children;
            var same = siblings.Where(s => s.name == t.name).ToList();
            string part = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
            return t.parent == null ? part : PathOf(t.parent) + "/" + part;
        }
    }
}
