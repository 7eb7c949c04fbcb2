// Stand-in for the Unity player loop: the scene's objects, the messages sent to scripts (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Destroy and scene loading.
// The start (host/) and the tests drive it frame by frame. Plain and deterministic: 0.02 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// Finds a script's messages by name, private or public, as Unity does.
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        public static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name)] = m;
        }
    }

    public static partial class Engine
    {
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float time)> timedDestroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<GameObject> pendingActivation = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int deferDepth;
        static int pendingScene = -1;
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();

        /// Everything the game logs: (type, message). The start prints it; tests read it.
        public static event Action<LogType, string> Logged;
        public static bool echoLog = true;
        /// The faults seen since the last Reset (see Fault).
        public static readonly List<string> errors = new List<string>();

        // ----- the world -----

        /// A fresh world: no objects, time 0, data kept under `dataDir` (created if missing).
        public static void Reset(string dataDir)
        {
            foreach (var go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); live.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); routines.Clear();
            invocations.Clear(); pendingActivation.Clear(); resources.Clear(); errors.Clear();
            deferDepth = 0; pendingScene = -1;
            Time.Reset();
            // Random gets the same fixed seed on each Reset, so runs repeat exactly, whereas Unity
            // seeds it differently on each launch.
            Random.InitState(12345);
            if (dataDir != null) { Directory.CreateDirectory(dataDir); Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir); }
            PlayerPrefs.Reload();
            SceneManager.Reset();
            Resetting?.Invoke();
        }
        /// Stand-ins that keep static state clear it here.
        public static event Action Resetting;

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);
        internal static bool TryScene(int index, out (string name, Action build) scene) => scenes.TryGetValue(index, out scene);
        public static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) return s.Key;
            return -1;
        }

        /// Registers an asset that Resources.Load finds at `path`.
        public static void AddResource(string path, Object asset) => resources[path] = asset;

        /// Makes `go` (and its children) a prefab: a template outside the scene that only Instantiate copies.
        public static GameObject Prefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            roots.Remove(go);
            foreach (var t in go.transform.AllDescendantsAndSelf()) t.gameObject.isAsset = true;
            pendingActivation.RemoveAll(p => p.isAsset);
            return go;
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static IEnumerable<GameObject> Roots() => roots.ToArray();
        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var t in r.transform.AllDescendantsAndSelf()) yield return t.gameObject;
        }

        // ----- lifecycle -----

        /// Objects made inside a deferred block get Awake/OnEnable only when it ends (as a loaded scene or a clone).
        public static void BeginDefer() => deferDepth++;
        public static void EndDefer()
        {
            if (--deferDepth > 0) return;
            while (pendingActivation.Count > 0)
            {
                var go = pendingActivation[0];
                pendingActivation.RemoveAt(0);
                if (go && go.activeInHierarchy) Activate(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            if (deferDepth > 0) { if (!pendingActivation.Contains(c.gameObject)) pendingActivation.Add(c.gameObject); return; }
            AwakeAndEnable(c);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                if (deferDepth > 0) { if (!pendingActivation.Contains(go)) pendingActivation.Add(go); return; }
                Activate(go);
            }
            else
            {
                foreach (var t in go.transform.AllDescendantsAndSelf())
                {
                    if (!t.gameObject.activeSelf && t != go.transform) continue;
                    foreach (var c in t.gameObject.components.ToArray()) Disable(c, true);
                }
            }
        }

        static void Activate(GameObject go)
        {
            foreach (var t in go.transform.AllDescendantsAndSelf())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToArray()) AwakeAndEnable(c);
            }
        }

        static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            var s = State(c);
            if (!s.awoken)
            {
                s.awoken = true;
                if (!live.Contains(c)) live.Add(c);
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!s.enabled && (!(c is Behaviour b) || b.enabled))
            {
                s.enabled = true;
                Send(c, "OnEnable");
            }
        }

        static void Disable(Component c, bool deactivating)
        {
            var s = State(c);
            if (deactivating) StopAllCoroutines(c as MonoBehaviour);
            if (!s.enabled) return;
            s.enabled = false;
            Send(c, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (value) AwakeAndEnable(b); else Disable(b, false);
        }

        internal class LifeState { public bool awoken, enabled, started; }
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, LifeState> states = new System.Runtime.CompilerServices.ConditionalWeakTable<Component, LifeState>();
        internal static LifeState State(Component c) => states.GetOrCreateValue(c);

        /// Sends a message to one component; an exception is logged, as Unity does, and play goes on.
        internal static object Send(Component c, string message, params object[] args)
        {
            var m = Messages.Find(c.GetType(), message);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(c, ps.Length == 0 ? null : args.Length > 0 ? args : new object[ps.Length]);
                if (result is IEnumerator e && c is MonoBehaviour mb) return StartCoroutine(mb, e);
                return result;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return null;
        }

        /// Sends a message by name to every component of `go` that has it (used by stand-ins such as iTween).
        public static void SendMessage(GameObject go, string message, object value)
        {
            foreach (var c in go.components.ToArray())
                if (!c.destroyed && Messages.Find(c.GetType(), message) != null)
                    Send(c, message, Messages.Find(c.GetType(), message).GetParameters().Length == 0 ? new object[0] : new[] { value });
        }

        /// Sends a message to every live component (OnApplicationQuit, OnApplicationPause...).
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var c in live.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Send(c, message, args);
        }

        public static void LogException(Exception ex)
        {
            Fault(ex.GetType().Name + ": " + ex.Message + "\n" + string.Join("\n", (ex.StackTrace ?? "").Split('\n').Take(8)));
        }

        /// A fault the engine sees (an exception in a script, a message that can't be sent...): logged as an
        /// error and kept in `errors`. The game's own Debug.LogError lines are logged only.
        public static void Fault(string message)
        {
            errors.Add(message);
            Write(LogType.Error, message);
        }

        internal static void Write(LogType type, string message)
        {
            Logged?.Invoke(type, message);
            if (echoLog) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
        }

        // ----- destroy -----

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);
        internal static void DestroyLater(Object obj, float delay) => timedDestroys.Add((obj, Time.time + delay));

        public static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = go.transform.AllDescendantsAndSelf().Select(t => t.gameObject).ToList();
                foreach (var g in all) foreach (var c in g.components.ToArray()) if (!c.destroyed) Disable(c, true);
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                Disable(c, false);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var s = State(c);
            if (s.awoken) Send(c, "OnDestroy");
            StopAllCoroutines(c as MonoBehaviour);
            invocations.RemoveAll(i => i.owner == c);
            c.destroyed = true;
            live.Remove(c);
        }

        // ----- scenes -----

        internal static void RequestScene(int index) => pendingScene = index;

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            if (!scenes.TryGetValue(index, out var scene)) { Engine.Fault("Scene " + index + " couldn't be loaded: no builder is registered."); return; }
            var old = SceneManager.GetActiveScene();
            SceneManager.RaiseUnloaded(old);
            foreach (var go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
            SceneManager.SetActive(index);
            BeginDefer();
            try { scene.build(); }
            catch (Exception ex) { LogException(ex); }
            foreach (var go in roots) if (!go.keepOnLoad && go.activeInHierarchy && !pendingActivation.Contains(go)) pendingActivation.Add(go);
            EndDefer();
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        /// Loads a scene now (the start's first scene, a test's scene).
        public static void LoadSceneNow(int index) { pendingScene = index; LoadPendingScene(); }

        // ----- the frame loop -----

        static partial void ReadInput();
        static partial void StepPhysics();

        /// Runs one frame: Start, FixedUpdate and physics, Update, Invoke and coroutines, LateUpdate, end of frame.
        public static void Frame()
        {
            Time.Advance();
            ReadInput();
            foreach (var c in live.ToArray())
            {
                var s = State(c);
                if (!s.started && s.enabled && !c.destroyed && c.gameObject.activeInHierarchy) { s.started = true; Send(c, "Start"); }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame to keep a fixed timestep.
            Each("FixedUpdate");
            StepPhysics();
            ResumeRoutines(Wait.FixedUpdate);
            Each("Update");
            RunInvocations();
            ResumeRoutines(Wait.Frame);
            Each("LateUpdate");
            ResumeRoutines(Wait.EndOfFrame);
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].time <= Time.time) { Object.Destroy(timedDestroys[i].obj); timedDestroys.RemoveAt(i); }
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene >= 0) LoadPendingScene();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds) => RunFrames(Mathf.Max(1, (int)Math.Round(seconds / FrameTime)));

        /// Ends the game as a quit does: OnApplicationQuit, then the saved data is written.
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Each(string message)
        {
            foreach (var c in live.ToArray())
            {
                if (c.destroyed || !State(c).started || !c.gameObject.activeInHierarchy) continue;
                if (c is Behaviour b && !b.enabled) continue;
                if (Messages.Find(c.GetType(), message) != null) Send(c, message);
            }
        }

        // ----- coroutines -----

        internal enum Wait { Frame, FixedUpdate, EndOfFrame }

        internal class Routine
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Wait wait;
            public int frame;
            public float until = -1f;
            public Func<bool> waiting;
            public bool done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Engine.Fault("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, root = e, handle = new Coroutine() };
            r.handle.routine = r;
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Step(Routine r)
        {
            while (!r.done)
            {
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); Finish(r); return; }
                if (r.done) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { Finish(r); return; }
                    continue;
                }
                object y = e.Current;
                r.frame = Time.frameCount;
                r.until = -1f;
                r.waiting = null;
                r.wait = Wait.Frame;
                switch (y)
                {
                    case IEnumerator inner: r.stack.Push(inner); continue;
                    case WaitForSeconds w: r.until = Time.time + w.m_Seconds; break;
                    case WaitForEndOfFrame _: r.wait = Wait.EndOfFrame; r.frame = -1; break;
                    case WaitForFixedUpdate _: r.wait = Wait.FixedUpdate; break;
                    case Coroutine c: r.waiting = () => c.routine != null && !c.routine.done; break;
                    case AsyncOperation op: r.waiting = () => !op.isDone; break;
                }
                return;
            }
        }

        static void Finish(Routine r) { r.done = true; routines.Remove(r); }

        static void ResumeRoutines(Wait phase)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done || r.wait != phase || r.frame == Time.frameCount) continue;
                if (r.owner == null) { Finish(r); continue; }
                if (r.until >= 0f && Time.time < r.until) continue;
                if (r.waiting != null && r.waiting()) continue;
                Step(r);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c, IEnumerator e)
        {
            foreach (var r in routines.ToArray())
                if (r.owner == owner && ((c != null && r.handle == c) || (e != null && r.root == e))) Finish(r);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            // Any running coroutine whose iterator was made by a method of that name is stopped
            // here, even one started from an IEnumerator, whereas Unity's StopCoroutine(string)
            // stops only coroutines started by name.
            foreach (var r in routines.ToArray())
                if (r.owner == owner && r.root.GetType().Name.Contains("<" + methodName + ">")) Finish(r);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            if (ReferenceEquals(owner, null)) return;
            foreach (var r in routines.ToArray()) if (ReferenceEquals(r.owner, owner)) Finish(r);
        }

        // ----- Invoke -----

        class Invocation { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            if (Messages.Find(owner.GetType(), method) == null) { Engine.Fault("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
            invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + Mathf.Max(0f, delay), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invocations.Any(i => i.owner == owner && i.method == method);

        static void RunInvocations()
        {
            foreach (var i in invocations.ToArray())
            {
                if (!invocations.Contains(i) || i.time > Time.time) continue;
                if (i.owner == null) { invocations.Remove(i); continue; }
                if (i.repeat > 0f) i.time += i.repeat; else invocations.Remove(i);
                Send(i.owner, i.method);
            }
        }
    }
}
