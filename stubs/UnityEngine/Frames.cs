// Stand-in for the Unity engine: the frame loop that host/ and the tests drive (Unity's player loop).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Frames
    {
        // Time.deltaTime of every frame.
        public static float DeltaTime = 1f / 30f;
        // Set by Application.Quit.
        public static bool Quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int deferDepth;
        internal static readonly List<Behaviour> deferred = new List<Behaviour>();
        internal static float time;
        internal static int frameCount;
        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        private static readonly List<string> sceneNames = new List<string>();
        private static readonly List<Action> sceneBuilders = new List<Action>();
        private static readonly List<int> pendingLevels = new List<int>();
        private static readonly List<bool> pendingAdditive = new List<bool>();
        private static bool inStep;
        private static bool loading;

        private const int Normal = 0;
        private const int Fixed = 1;
        private const int EndOfFrame = 2;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public float rate;
        }

        private sealed class DestroyEntry
        {
            public Object target;
            public float due;
        }

        // ---- public entry ----

        // One frame: queued main-thread actions, Start, FixedUpdate, the triggers, Update, invokes and coroutines,
        // the animations' events, LateUpdate, Start of what the frame made (Unity starts it within the frame),
        // end-of-frame coroutines, then the destroys and level loads of the frame.
        public static void Step()
        {
            inStep = true;
            try
            {
                Action action;
                while (mainThread.TryDequeue(out action))
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                frameCount++;
                time += DeltaTime;

                RunStarts();
                // FixedUpdate runs exactly once per Step here, and nothing in the loop reads
                // Time.fixedDeltaTime; Unity instead runs it once for each fixed step of that
                // length that fits into the elapsed time, which can be zero or several times in
                // one frame.
                CallAll("FixedUpdate");
                Physics.SendTriggers();
                ResumeCoroutines(Fixed);
                CallAll("Update");
                RunInvokes();
                ResumeCoroutines(Normal);
                Animation.SampleAll();
                CallAll("LateUpdate");
                RunStarts();
                ResumeCoroutines(EndOfFrame);
                // Queued destroys take effect here only after the end-of-frame coroutines have
                // resumed; in Unity, Object.Destroy completes after the current Update loop but
                // before rendering, so ahead of those coroutines.
                RunDestroys();
            }
            finally
            {
                inStep = false;
            }
            RunPendingLoads();
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_On && !mb.m_Started)
                {
                    mb.m_Started = true;
                    mb.CallMessage("Start");
                }
            }
        }

        // Steps until the condition holds, at most maxFrames frames; returns whether it held.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        // A scene's builder creates its root objects; the scene index is the order of registration.
        public static void RegisterScene(string name, Action build)
        {
            int index = sceneNames.IndexOf(name);
            if (index >= 0)
            {
                sceneBuilders[index] = build;
                return;
            }
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        // A prefab under Resources: Resources.Load(path) gives the template the builder makes (once).
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Prefabs.Register(path, build);
        }

        // An asset bundle: the mainAsset of a bundle file of that name (once its WWW has loaded the file).
        public static void RegisterBundle(string fileName, Func<Object> mainAsset)
        {
            Prefabs.RegisterBundle(fileName, mainAsset);
        }

        // Thread-safe: the action runs on the main thread at the start of the next Step.
        public static void RunOnMainThread(Action a)
        {
            if (a != null) mainThread.Enqueue(a);
        }

        // Destroys everything and forgets scenes, cached assets and PlayerPrefs (for tests); the clock runs on.
        public static void Reset()
        {
            inStep = false;
            loading = false;
            deferDepth = 0;
            deferred.Clear();
            pendingLevels.Clear();
            pendingAdditive.Clear();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) go.DestroyNow();
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Action ignored;
            while (mainThread.TryDequeue(out ignored))
            {
            }
            sceneNames.Clear();
            sceneBuilders.Clear();
            loadedLevel = -1;
            loadedLevelName = "";
            DeltaTime = 1f / 30f;
            Quit = false;
            Time.fixedDeltaTime = 0.02f;
            Resources.ClearCache();
            Prefabs.Clear();
            PlayerPrefs.ClearCache();
            Input.Reset();
        }

        // ---- behaviours ----

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_On && mb.m_Started) mb.CallMessage(message);
            }
        }

        // Scene loads and Instantiate hold Awake/OnEnable back until the whole set of objects is built.
        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth > 0) return;
            deferDepth = 0;
            while (deferred.Count > 0)
            {
                Behaviour[] list = deferred.ToArray();
                deferred.Clear();
                foreach (Behaviour b in list)
                {
                    b.m_Queued = false;
                    b.RefreshState();
                }
            }
        }

        internal static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            invokes.RemoveAll(delegate(InvokeEntry e) { return ReferenceEquals(e.owner, mb); });
            StopCoroutines(mb, null);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object target, float t)
        {
            DestroyEntry e = new DestroyEntry();
            e.target = target;
            e.due = time + (t > 0f ? t : 0f);
            destroys.Add(e);
        }

        private static void RunDestroys()
        {
            foreach (DestroyEntry e in destroys.ToArray())
            {
                if (e.due > time) continue;
                destroys.Remove(e);
                if (!Object.IsNull(e.target)) e.target.DestroyNow();
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.name = name;
            e.due = time + delay;
            e.rate = rate;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(delegate(InvokeEntry e) { return ReferenceEquals(e.owner, owner) && (name == null || e.name == name); });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) return true;
            }
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                int guard = 0;
                while (e.due <= time && invokes.Contains(e) && guard++ < 100)
                {
                    if (e.owner.m_Destroyed)
                    {
                        invokes.Remove(e);
                        break;
                    }
                    if (e.rate < 0f) invokes.Remove(e);
                    else e.due += e.rate > 0f ? e.rate : DeltaTime;
                    e.owner.CallByName(e.name);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Routine = routine;
            c.m_Name = name;
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        // name null stops all of the owner's coroutines; otherwise those started by that name.
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                Coroutine c = coroutines[i];
                if (ReferenceEquals(c.m_Owner, owner) && (name == null || c.m_Name == name))
                {
                    c.m_Done = true;
                    coroutines.RemoveAt(i);
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            object current;
            try
            {
                if (!c.m_Routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
                current = c.m_Routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            c.m_Wait = current;
            c.m_Frame = frameCount;
            WaitForSeconds ws = current as WaitForSeconds;
            if (ws != null) c.m_Until = time + ws.m_Seconds;
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            coroutines.Remove(c);
        }

        private static bool Ready(Coroutine c, int phase)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return phase == EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == Fixed;
            if (phase != Normal) return false;
            if (w is WaitForSeconds) return time >= c.m_Until && frameCount > c.m_Frame;
            WWW www = w as WWW;
            if (www != null) return www.isDone;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return frameCount > c.m_Frame;
        }

        private static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed) continue;
                if (Ready(c, phase)) Advance(c);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            return sceneNames.IndexOf(name);
        }

        internal static void LoadLevel(int index, bool additive)
        {
            if (index < 0 || index >= sceneNames.Count)
            {
                Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // As in Unity, a load asked for during a frame (or a load) happens once that is over.
            pendingLevels.Add(index);
            pendingAdditive.Add(additive);
            if (!inStep && !loading) RunPendingLoads();
        }

        private static void RunPendingLoads()
        {
            while (pendingLevels.Count > 0)
            {
                int level = pendingLevels[0];
                bool additive = pendingAdditive[0];
                pendingLevels.RemoveAt(0);
                pendingAdditive.RemoveAt(0);
                loading = true;
                try
                {
                    DoLoadLevel(level, additive);
                }
                finally
                {
                    loading = false;
                }
            }
        }

        private static void DoLoadLevel(int index, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) go.DestroyNow();
                }
                loadedLevel = index;
                loadedLevelName = sceneNames[index];
            }
            BeginDefer();
            try
            {
                if (sceneBuilders[index] != null) sceneBuilders[index]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndDefer();
            }
            if (additive) return;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.ReceiveMessage("OnLevelWasLoaded", index, true);
            }
        }
    }

    public sealed class Time
    {
        private static float m_FixedDeltaTime = 0.02f;

        public static float time { get { return Frames.time; } }
        /// <summary>
        /// This stub's deltaTime is always the fixed Frames.DeltaTime, 1/30 s unless a caller
        /// changes it; Unity measures it from real elapsed time, so there it varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime { get { return Frames.DeltaTime; } }

        public static float fixedDeltaTime
        {
            get { return m_FixedDeltaTime; }
            set { m_FixedDeltaTime = value; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal bool m_Done;
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;

        internal Coroutine()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This stub always reports the operation as finished with full progress, so a coroutine
        /// yielding it resumes at the next Normal phase; in Unity, isDone stays false and progress
        /// stays below 1 while the operation runs.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
