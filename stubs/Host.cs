// Stand-in for the Unity player loop (UnityEngine): scenes, frames, lifecycle messages, coroutines and invokes; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the program frame by frame from the caller instead of a player loop. Each Frame reads
    /// input and advances time, then runs Start, Update, invokes, tweens, coroutines, LateUpdate,
    /// end-of-frame coroutines, due destroys and any queued scene load, in that order. Unlike
    /// Unity, no FixedUpdate message is sent and no physics step runs.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal int waitFrame, waitPhase;
        internal double until;
        internal Coroutine child;
        internal List<Coroutine> waiters;
    }

    class InvokeEntry
    {
        public MonoBehaviour owner; public string name; public MethodInfo method;
        public double due; public float rate; public bool cancelled;
    }

    class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
    }

    public static class Host
    {
        public static List<Exception> errors = new List<Exception>();
        public static string sceneName { get; private set; } = "";

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static int deferWake, phase;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<Type, Messages> msgCache = new Dictionary<Type, Messages>();
        internal static string pendingLoad;

        // ---- scenes, prefabs, resources ----
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name) {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' was not added with Host.AddScene");
            pendingLoad = null;
            foreach (var go in objects.ToArray())
                if (go.InScene && go.tr.parentT == null && !go.dontDestroy) DestroyNow(go);
            foreach (var d in destroyQueue.ToArray()) DestroyNow(d.obj);
            destroyQueue.Clear();
            Compact();
            sceneName = name;
            Build(build);
        }

        public static void Build(Action build) {
            deferWake++;
            try { build?.Invoke(); }
            finally { deferWake--; }
            if (deferWake == 0) WakePending();
        }

        public static T Prefab<T>(T obj) where T : Object {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) MarkPrefab(go);
            return obj;
        }
        static void MarkPrefab(GameObject go) {
            go.isPrefab = true;
            foreach (var c in go.tr.children) MarkPrefab(c.go);
        }

        public static void AddResource(string path, Object obj) {
            if (obj is GameObject || obj is Component) Prefab(obj);
            resources[path] = obj;
        }

        // ---- frames ----
        public static void Frame(float seconds = 0.02f) {
            phase = 1;
            Input.BeginFrame();
            Time.Advance(seconds);
            phase = 2;
            RunStarts();
            phase = 3;
            foreach (var mb in behaviours.ToArray()) {
                if (!Eligible(mb)) continue;
                if (!mb.started) { RunStart(mb); if (!Eligible(mb)) continue; }
                var m = Msg(mb).Update;
                if (m != null) Call(mb, m);
            }
            phase = 4;
            RunInvokes();
            Go.update(Time.deltaTime);
            phase = 5;
            RunCoroutines(false);
            phase = 6;
            foreach (var mb in behaviours.ToArray()) {
                if (!Eligible(mb) || !mb.started) continue;
                var m = Msg(mb).LateUpdate;
                if (m != null) Call(mb, m);
            }
            phase = 7;
            RunCoroutines(true);
            phase = 8;
            FlushDestroys();
            phase = 9;
            if (pendingLoad != null) { var n = pendingLoad; pendingLoad = null; LoadScene(n); }
            Compact();
            phase = 0;
        }

        public static void Run(float seconds, float frame = 0.02f) {
            double end = Time.unscaledTimeD + seconds - frame * 0.001;
            while (Time.unscaledTimeD < end) Frame(frame);
        }

        // ---- input for the host ----
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetMouse(Vector3 position, bool down) { Input.mousePos = position; Input.mouseHeld = down; }
        public static void SetAcceleration(Vector3 a) { Input.accel = a; }

        /// <summary>The fingers down, a position each (none lifts them); each moves by its distance from the last set.</summary>
        public static void SetTouches(params Vector2[] positions) {
            var touches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                touches[i] = new Touch { position = positions[i], deltaPosition = i < Input.touchList.Length ? positions[i] - Input.touchList[i].position : Vector2.zero };
            Input.touchList = touches;
            Input.touchesMoved = true;
        }

        public static void Reset() {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            scenes.Clear(); resources.Clear(); errors.Clear();
            deferWake = 0; phase = 0; pendingLoad = null; sceneName = "";
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Time.Reset();
            Random.Reset();
            LayerMask.Reset();
            Shader.Reset();
            Social.reported.Clear();
            Screen.width = 1280; Screen.height = 720;
            RenderSettings.fog = false;
            Go.Reset();
            RiseSdk.instance = null;
        }

        // ---- lifecycle ----
        internal static IEnumerable<GameObject> SceneObjects() {
            foreach (var go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy) yield return go;
        }

        static bool Eligible(MonoBehaviour mb) => !mb.destroyed && mb.live && mb.enabledFlag && mb.go.InScene && mb.go.activeInHierarchy;

        internal static Messages Msg(MonoBehaviour mb) {
            var type = mb.GetType();
            if (msgCache.TryGetValue(type, out var m)) return m;
            m = new Messages {
                Awake = FindMethod(type, "Awake", 0), OnEnable = FindMethod(type, "OnEnable", 0), Start = FindMethod(type, "Start", 0),
                Update = FindMethod(type, "Update", 0), LateUpdate = FindMethod(type, "LateUpdate", 0),
                OnDisable = FindMethod(type, "OnDisable", 0), OnDestroy = FindMethod(type, "OnDestroy", 0)
            };
            msgCache[type] = m;
            return m;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args) {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m) {
            try {
                var r = m.Invoke(mb, null);
                // Any message or invoked method that returns an IEnumerator runs as a coroutine
                // here, Update and LateUpdate included, whereas Unity rejects Update as a
                // coroutine with an error.
                if (r is IEnumerator e && mb && mb.go.activeInHierarchy) StartRoutine(mb, e, m.Name);
                return r;
            } catch (TargetInvocationException e) {
                LogException(e.InnerException ?? e);
            } catch (Exception e) {
                LogException(e);
            }
            return null;
        }

        internal static void LogException(Exception e) {
            Console.Error.WriteLine("Exception: " + e);
            errors.Add(e);
        }

        // Awake (once) and OnEnable (when enabled) for one behaviour on an active scene object.
        internal static void Activate(MonoBehaviour mb) {
            if (mb.destroyed) return;
            if (!mb.awake) {
                mb.awake = true;
                var a = Msg(mb).Awake;
                if (a != null) Call(mb, a);
            }
            if (!mb.destroyed && mb.enabledFlag && !mb.live && mb.go.activeInHierarchy) {
                mb.live = true;
                var e = Msg(mb).OnEnable;
                if (e != null) Call(mb, e);
            }
        }

        static void Disable(MonoBehaviour mb) {
            if (!mb.live) return;
            mb.live = false;
            var m = Msg(mb).OnDisable;
            if (m != null) Call(mb, m);
        }

        internal static void EnabledChanged(MonoBehaviour mb) {
            if (!mb.awake || mb.destroyed || !mb.go.InScene || !mb.go.activeInHierarchy) return;
            if (mb.enabledFlag) Activate(mb); else Disable(mb);
        }

        // The object became active in hierarchy: wake / enable its active part.
        internal static void Activated(GameObject go) {
            if (!go.selfActive || go.destroyed) return;
            foreach (var c in go.comps.ToArray()) {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awake && deferWake > 0) continue;
                if (!go.activeInHierarchy) return;
                Activate(mb);
            }
            foreach (var ch in go.tr.children.ToArray()) Activated(ch.go);
        }

        internal static void Deactivated(GameObject go, bool root = true) {
            if (!root && !go.selfActive) return;
            foreach (var c in go.comps.ToArray()) {
                if (!(c is MonoBehaviour mb)) continue;
                Disable(mb);
                StopRoutines(mb);
            }
            foreach (var ch in go.tr.children.ToArray()) Deactivated(ch.go, false);
        }

        static void WakePending() {
            foreach (var go in objects.ToArray()) {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy && (!mb.awake || (mb.enabledFlag && !mb.live))) Activate(mb);
            }
        }

        static void RunStart(MonoBehaviour mb) {
            mb.started = true;
            var m = Msg(mb).Start;
            if (m != null) Call(mb, m);
        }

        static void RunStarts() {
            bool any = true;
            while (any) {
                any = false;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.started && Eligible(mb)) { RunStart(mb); any = true; }
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t) {
            if (!obj) return;
            destroyQueue.Add((obj, t > 0 ? Time.timeD + t : -1));
        }

        static void FlushDestroys() {
            var due = new List<Object>();
            for (int i = 0; i < destroyQueue.Count; i++) {
                if (destroyQueue[i].due <= Time.timeD) { due.Add(destroyQueue[i].obj); destroyQueue.RemoveAt(i); i--; }
            }
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj) {
            if (!obj) return;
            if (obj is GameObject go) {
                if (go.InScene && go.activeInHierarchy) Deactivated(go);
                SendDestroy(go);
                MarkDestroyed(go);
                go.tr.parentT?.children.Remove(go.tr);
                go.tr.parentT = null;
            } else if (obj is Transform t) {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb) {
                    if (c.go.InScene) Disable(mb);
                    StopRoutines(mb);
                    CancelInvokes(mb, null);
                    if (mb.awake && !mb.destroyCalled) {
                        mb.destroyCalled = true;
                        var m = Msg(mb).OnDestroy;
                        if (m != null) Call(mb, m);
                    }
                }
                c.go?.comps.Remove(c);
                c.destroyed = true;
            } else {
                obj.destroyed = true;
            }
        }

        static void SendDestroy(GameObject go) {
            foreach (var c in go.comps.ToArray()) {
                if (c is MonoBehaviour mb && mb.awake && !mb.destroyCalled && !mb.destroyed) {
                    mb.destroyCalled = true;
                    var m = Msg(mb).OnDestroy;
                    if (m != null) Call(mb, m);
                }
            }
            foreach (var ch in go.tr.children.ToArray()) SendDestroy(ch.go);
        }

        static void MarkDestroyed(GameObject go) {
            go.destroyed = true;
            foreach (var c in go.comps) {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { mb.live = false; StopRoutines(mb); CancelInvokes(mb, null); }
            }
            foreach (var ch in go.tr.children) MarkDestroyed(ch.go);
        }

        static void Compact() {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string name) {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = mb, routine = routine, methodName = name };
            if (!mb || !mb.go.activeInHierarchy) {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb?.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c) {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            var y = c.routine.Current;
            c.waitFrame = Time.frameCount; c.waitPhase = phase;
            c.child = null;
            switch (y) {
                case WaitForSeconds w: c.wait = w; c.until = Time.timeD + w.seconds; break;
                case Coroutine co: c.wait = co; c.child = co; break;
                case IEnumerator e: {
                    var co = StartRoutine(c.owner, e, null);
                    c.wait = co; c.child = co; break;
                }
                default: c.wait = y; break;
            }
            if (c.child != null) {
                if (c.child.done) c.wait = null;
                else (c.child.waiters ??= new List<Coroutine>()).Add(c);
            }
        }

        static void Finish(Coroutine c) {
            c.done = true;
            if (c.waiters == null) return;
            var ws = c.waiters; c.waiters = null;
            foreach (var w in ws) if (!w.done && w.child == c) Step(w);
        }

        internal static void StopRoutine(Coroutine c) { if (c != null) c.done = true; }
        internal static void StopRoutines(MonoBehaviour mb) {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        static void RunCoroutines(bool endOfFrame) {
            foreach (var c in coroutines.ToArray()) {
                if (c.done) continue;
                bool later = Time.frameCount > c.waitFrame;
                bool ready;
                switch (c.wait) {
                    case WaitForEndOfFrame _: ready = endOfFrame && (later || c.waitPhase < 7); break;
                    case Coroutine co: ready = !endOfFrame && co.done; break;
                    case WaitForSeconds _: ready = !endOfFrame && later && Time.timeD >= c.until; break;
                    // With no physics step, WaitForFixedUpdate resumes in the ordinary coroutine
                    // pass after Update, at least one frame later and only while timeScale is
                    // above zero. Unity resumes it after FixedUpdate on a physics step.
                    case WaitForFixedUpdate _: ready = !endOfFrame && later && Time.timeScale > 0; break;
                    default: ready = !endOfFrame && later; break;
                }
                if (ready) Step(c);
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m == null) { Console.Error.WriteLine("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = mb, name = name, method = m, due = Time.timeD + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name) {
            foreach (var i in invokes) if (i.owner == mb && (name == null || i.name == name)) i.cancelled = true;
        }

        static void RunInvokes() {
            foreach (var i in invokes.ToArray()) {
                if (i.cancelled) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                int guard = 0;
                while (!i.cancelled && Time.timeD >= i.due && i.owner.go.activeInHierarchy && guard++ < 100) {
                    if (i.rate > 0) i.due += i.rate; else i.cancelled = true;
                    Call(i.owner, i.method);
                    if (i.owner.destroyed) i.cancelled = true;
                }
            }
        }
    }
}
