// Stand-in for Unity's player loop: the driver the host calls (UnityStandIn.Player) and the engine state (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Player
    {
        public static Action BuildScene { get; set; }
        public static string SceneName { get; set; } = "main";
        public static List<string> GuiBoxes { get; } = new List<string>();
        public static List<(string message, string stackTrace, LogType type)> Log { get; } = new List<(string message, string stackTrace, LogType type)>();
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static IEnumerable<GameObject> AllObjects { get { return Engine.objects.Where(g => !g.destroyed).ToList(); } }

        public static GameObject FindActive(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        // Resets the engine (not the game's statics), builds the scene and runs its Awakes.
        public static void Start()
        {
            Engine.Reset();
            GuiBoxes.Clear();
            Log.Clear();
            OpenedUrls.Clear();
            Engine.LoadSceneNow();
        }

        public static void Frame() { Engine.Frame(); }

        public static void RunSeconds(float s)
        {
            int n = (int)Math.Round(s * Engine.FramesPerSecond);
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        public static bool Click(GameObject go)
        {
            if (UnityEngine.Object.IsNull(go) || !go.activeInHierarchy) return false;
            Button b = go.GetComponent<Button>();
            if (b == null || !b.enabled) return false;
            try { b.onClick.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
            return true;
        }

        public static void QueueTouch(Vector2 screenPos, TouchPhase phase)
        {
            Engine.touches.Enqueue(new Touch { position = screenPos, phase = phase });
        }
    }

    internal static class Engine
    {
        internal const int FramesPerSecond = 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
        internal static readonly Queue<Touch> touches = new Queue<Touch>();
        internal static Touch? currentTouch;
        internal static bool building;
        internal static string pendingScene;
        internal static int frame;
        internal static double time;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject g in objects) MarkDestroyed(g);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            touches.Clear();
            currentTouch = null;
            pendingScene = null;
            building = false;
            frame = 0;
            time = 0;
            Application.ForgetDestroyedListeners();
            Social.Reset();
            Facebook.Unity.AccessToken.CurrentAccessToken = null;   // each start is logged out
            Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer) IosHost.Reset();
        }

        internal static void Frame()
        {
            frame++;
            time = frame / (double)FramesPerSecond;
            currentTouch = touches.Count > 0 ? touches.Dequeue() : (Touch?)null;
            if (Application.platform == RuntimePlatform.IPhonePlayer) IosHost.Frame();
            RunPendingAwakes();

            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awoken && !mb.started && Runs(mb) && !mb.destroyQueued && !mb.gameObject.destroyQueued)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
                }

            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Call(mb, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Stop(co); continue; }
                if (co.lastStepFrame == frame || co.waitingFor != null) continue;
                if (co.resumeTime >= 0 && time + 1e-6 < co.resumeTime) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.finished);

            Player.GuiBoxes.Clear();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Call(mb, "OnGUI");

            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parentValue == null && !g.dontDestroyOnLoad) DestroyNow(g);
                objects.RemoveAll(g => g.destroyed);
                Player.SceneName = scene;
                LoadSceneNow();
            }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                if (!g.destroyed && !g.pending)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        // ---- scene loading and activation ----

        internal static void LoadSceneNow()
        {
            building = true;
            try { Player.BuildScene?.Invoke(); }
            finally { building = false; }
            RunPendingAwakes();
            ProcessDestroys();
        }

        // Objects made by the scene builder: Awake (then OnEnable) in creation order.
        static void RunPendingAwakes()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.pending || g.destroyed) continue;
                g.pending = false;
                g.live = g.activeInHierarchy;
                if (!g.live) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) Activate(mb);
            }
        }

        // Objects made by Instantiate: Awake at once (unless the scene builder is running).
        internal static void Activated(List<GameObject> created)
        {
            if (building) return;
            foreach (GameObject g in created) g.live = false;
            Refresh(created[0]);
        }

        // Sends Awake/OnEnable or OnDisable after the object's active-in-hierarchy state changed.
        internal static void Refresh(GameObject g)
        {
            if (g.pending || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now == g.live) return;
            g.live = now;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (now) Activate(mb);
                    else Deactivate(mb);
                }
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.live)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        // Unity stops a behaviour's coroutines when its object is deactivated.
        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Call(mb, "OnDisable");
            }
            foreach (Coroutine co in mb.routines.ToArray()) Stop(co);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.gameObject.pending || !mb.gameObject.live || mb.destroyed) return;
            if (mb.enabled && !mb.enableSent) { mb.enableSent = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
        }

        // ---- destroy ----

        internal static void QueueDestroy(UnityEngine.Object o)
        {
            if (o.destroyQueued) return;
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (UnityEngine.Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(UnityEngine.Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                SendDestroyMessages(g);
                g.transform.Attach(null);
                MarkDestroyed(g);
            }
            else if (o is Transform) { }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) EndBehaviour(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void SendDestroyMessages(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) EndBehaviour(mb);
            foreach (Transform child in g.transform.children.ToArray()) SendDestroyMessages(child.gameObject);
        }

        static void EndBehaviour(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.routines.ToArray()) Stop(co);
            if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                    foreach (Coroutine co in mb.routines) co.finished = true;
            }
            foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            messages[(type, name)] = m;
            return m;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        // As Unity logs it: "<ExceptionType>: <message>" and the stack trace (without the stand-in's own frames).
        internal static void LogException(Exception e)
        {
            var lines = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityStandIn."));
            Debug.Emit(e.GetType().Name + ": " + e.Message, string.Join("\n", lines).TrimEnd(), LogType.Exception);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            owner.routines.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.finished = true;
            co.owner.routines.Remove(co);
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.lastStepFrame = frame;
            co.resumeTime = -1;
            co.waitingFor = null;
            while (true)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.finished) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                if (y is WaitForSeconds w) { co.resumeTime = time + w.seconds; return; }
                if (y is Coroutine inner)
                {
                    if (inner.finished) continue;
                    co.waitingFor = inner;
                    inner.waiters.Add(co);
                    return;
                }
                if (y is IEnumerator nested && !(y is WWW))
                {
                    Coroutine child = StartCoroutine(co.owner, nested, null);
                    if (child == null || child.finished) continue;
                    co.waitingFor = child;
                    child.waiters.Add(co);
                    return;
                }
                return; // null, WWW (done at once) or anything else: next frame
            }
        }

        // A coroutine that ends resumes the ones waiting for it, in the same frame.
        static void Finish(Coroutine co)
        {
            Stop(co);
            foreach (Coroutine w in co.waiters.ToArray())
                if (!w.finished && !w.owner.destroyed && w.owner.gameObject.activeInHierarchy) Step(w);
            co.waiters.Clear();
        }
    }
}
