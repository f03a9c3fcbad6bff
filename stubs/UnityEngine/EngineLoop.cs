// Stand-in for the Unity engine: the frame loop and the messages it sends by name (the host program and the tests drive it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // The levels by index, as the build would list them; the host fills it. A level loaded by a
        // name that is not here is appended.
        public static List<string> LevelNames = new List<string>();

        // The scene of each level by name: called when that level loads, after the old scene's
        // objects are gone and before OnLevelWasLoaded (the host registers them).
        public static readonly Dictionary<string, Action> LevelBuilders = new Dictionary<string, Action>();

        internal const float FrameTime = 1f / 60f;
        internal static bool sInFrame;
        internal static int sFrame;
        internal static double sNow;
        internal static double sLevelLoadTime;
        internal static int sLoadedLevel;
        internal static string sLoadedLevelName;

        private const double Epsilon = 1e-9;
        private static readonly List<GameObject> sObjects = new List<GameObject>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> sInvokes = new List<InvokeCall>();
        private static readonly List<DelayedDestroy> sDestroys = new List<DelayedDestroy>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        private static bool sLevelPending;
        private static string sPendingLevelName;
        private static int sPendingLevelIndex;

        private class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        private class DelayedDestroy
        {
            public Object Target;
            public double Due;
        }

        // One frame: Start (before a behaviour's first Update), Update, coroutines, Invoke timers,
        // animation events, LateUpdate, OnGUI, FixedUpdate, end-of-frame coroutines, destroys, a pending
        // level load; then Time moves on by 1/60 s.
        public static void RunFrame()
        {
            sInFrame = true;
            try
            {
                Input.NextFrame(sFrame);
                foreach (MonoBehaviour mb in Running())
                {
                    if (!mb.mStarted && mb.mEnabledSent && !mb.mDestroyed)
                    {
                        mb.mStarted = true;
                        Send(mb, "Start");
                    }
                }
                SendToRunning("Update");
                StepCoroutines();
                RunInvokes();
                SendAnimationEvents();
                SendToRunning("LateUpdate");
                GUI.Shown.Clear();
                // This stub sends OnGUI once per frame; Unity can call OnGUI several times per
                // frame, once for each GUI event such as layout, repaint and input.
                SendToRunning("OnGUI");
                // This stub sends FixedUpdate once per frame, after OnGUI; Unity runs FixedUpdate
                // on its own fixed timestep before Update, zero or more times per frame.
                SendToRunning("FixedUpdate");
                StepEndOfFrameCoroutines();
                RunDestroys();
                if (sLevelPending)
                {
                    sLevelPending = false;
                    DoLoadLevel(sPendingLevelName, sPendingLevelIndex);
                }
            }
            finally
            {
                sInFrame = false;
            }
            sFrame++;
            // Time advances by exactly 1/60 s per frame. For example, after 3 frames it is 3 ×
            // 1/60 = 0.05 s. Unity instead measures the real time that each frame took.
            sNow = sFrame * (double)FrameTime;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        // Destroys every object and clears the loaded level, the timers and Time (between tests).
        public static void Reset()
        {
            sInFrame = false;
            for (int pass = 0; pass < 3; pass++)
            {
                foreach (GameObject go in SceneObjects())
                {
                    if ((object)go.mTransform.mParent == null)
                    {
                        Object.DestroyNow(go);
                    }
                }
            }
            sObjects.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            sLevelPending = false;
            sFrame = 0;
            sNow = 0.0;
            sLevelLoadTime = 0.0;
            sLoadedLevel = 0;
            sLoadedLevelName = null;
            Resources.ClearCache();
        }

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        // The live objects of the scene in creation order (a copy).
        internal static List<GameObject> SceneObjects()
        {
            sObjects.RemoveAll(g => g.mDestroyed);
            return new List<GameObject>(sObjects);
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.Live)
                {
                    continue;
                }
                foreach (Component c in go.mComponents)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.mEnabledSent)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        // The events of the clips that play on the live objects' enabled Animations.
        private static void SendAnimationEvents()
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.mComponents.ToArray())
                {
                    Animation animation = c as Animation;
                    if ((object)animation != null && animation.enabled && go.Live)
                    {
                        animation.SendEvents();
                    }
                }
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.mStarted && mb.mEnabledSent && !mb.mDestroyed)
                {
                    Send(mb, message);
                }
            }
        }

        // ---- Activation ----

        // The object became active in the scene: Awake (the first time) and OnEnable for the
        // behaviours of it and its active children.
        internal static void Activate(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            go.CollectTree(tree, false);
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    if (!mb.mDestroyed && g.Live)
                    {
                        Wake(mb);
                    }
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            go.CollectTree(tree, true);
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    Disable(mb);
                    StopCoroutines(mb);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.mAwoken)
            {
                mb.mAwoken = true;
                Send(mb, "Awake");
            }
            if (mb.mEnabled)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.mEnabledSent && !mb.mDestroyed && mb.mGameObject.Live)
            {
                mb.mEnabledSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.mEnabledSent)
            {
                mb.mEnabledSent = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- Messages by name ----

        internal static bool Send(MonoBehaviour mb, string message)
        {
            return Send(mb, message, false, null);
        }

        // Calls the method of that name (public or not, declared anywhere below MonoBehaviour); an
        // exception is logged, as the engine does. False when there is no such method.
        internal static bool Send(MonoBehaviour mb, string message, bool hasValue, object value)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, hasValue, value);
            if (method == null)
            {
                return false;
            }
            try
            {
                IEnumerator routine = method.Invoke(mb, Arguments(method, hasValue, value)) as IEnumerator;
                if (routine != null && !mb.mDestroyed && mb.mGameObject.Live)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
            }
            catch (ArgumentException e)
            {
                Debug.LogError(e.ToString());
            }
            return true;
        }

        // Without a value, a method with no parameter; with one, a method taking it, else one with
        // no parameter.
        internal static MethodInfo FindMessage(Type type, string name, bool hasValue, object value)
        {
            MethodInfo withoutParameter = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (withoutParameter == null)
                    {
                        withoutParameter = m;
                    }
                }
                else if (ps.Length == 1 && hasValue)
                {
                    Type pt = ps[0].ParameterType;
                    if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
                    {
                        return m;
                    }
                }
            }
            return withoutParameter;
        }

        internal static object[] Arguments(MethodInfo method, bool hasValue, object value)
        {
            return method.GetParameters().Length == 0 ? null : new object[] { value };
        }

        private static MethodInfo[] Candidates(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!sMethods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                sMethods[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters)
                        {
                            continue;
                        }
                        MethodInfo root = m.GetBaseDefinition();
                        if (!list.Exists(x => x.GetBaseDefinition() == root))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in sCoroutines)
            {
                if (ReferenceEquals(c.mOwner, mb))
                {
                    c.mDone = true;
                }
            }
        }

        // Runs the routine to its next yield and notes what it waits for.
        private static void Step(Coroutine c)
        {
            c.mSteppedFrame = sInFrame ? sFrame : -1;
            bool more;
            try
            {
                more = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more || c.mDone)
            {
                c.mDone = true;
                c.mWait = null;
                return;
            }
            object wait = c.mRoutine.Current;
            IEnumerator inner = wait as IEnumerator;
            if (inner != null)
            {
                wait = StartCoroutine(c.mOwner, inner);
            }
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                c.mWaitUntil = sNow + seconds.mSeconds;
            }
            c.mWait = wait;
        }

        private static bool Alive(Coroutine c)
        {
            return !c.mDone && !Object.IsNull(c.mOwner) && c.mOwner.mGameObject.Live;
        }

        // Null or any other value waits a frame; WaitForSeconds that much time; a WWW until it is
        // done; a coroutine until it ends.
        private static bool Ready(Coroutine c)
        {
            if (c.mSteppedFrame == sFrame)
            {
                return false;
            }
            object wait = c.mWait;
            if (wait is WaitForEndOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return sNow + Epsilon >= c.mWaitUntil;
            }
            Coroutine other = wait as Coroutine;
            if (other != null)
            {
                return other.mDone;
            }
            WWW www = wait as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return true;
        }

        // Sweeps again while something moved, so that a coroutine waiting for one that ended in
        // this frame goes on in the same frame.
        private static void StepCoroutines()
        {
            bool moved = true;
            while (moved)
            {
                moved = false;
                foreach (Coroutine c in sCoroutines.ToArray())
                {
                    if (!Alive(c))
                    {
                        c.mDone = true;
                    }
                    else if (Ready(c))
                    {
                        Step(c);
                        moved = true;
                    }
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        private static void StepEndOfFrameCoroutines()
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (!Alive(c))
                {
                    c.mDone = true;
                }
                else if (c.mWait is WaitForEndOfFrame)
                {
                    Step(c);
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        // ---- Invoke and delayed destroys ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            InvokeCall call = new InvokeCall();
            call.Owner = owner;
            call.Method = method;
            call.Due = sNow + delay;
            sInvokes.Add(call);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in sInvokes.ToArray())
            {
                if (sNow + Epsilon < call.Due)
                {
                    continue;
                }
                sInvokes.Remove(call);
                if (!Object.IsNull(call.Owner) && !Send(call.Owner, call.Method))
                {
                    Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            DelayedDestroy d = new DelayedDestroy();
            d.Target = target;
            d.Due = sNow + delay;
            sDestroys.Add(d);
        }

        // Destroys due now; OnDestroy handlers may destroy more, which go in the same frame.
        private static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (DelayedDestroy d in sDestroys.ToArray())
                {
                    if (sNow + Epsilon >= d.Due)
                    {
                        sDestroys.Remove(d);
                        Object.DestroyNow(d.Target);
                        any = true;
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // ---- Levels ----

        // Inside a frame the level is loaded at the end of it; between frames at once.
        internal static void LoadLevel(string name, int index)
        {
            if (sInFrame)
            {
                sLevelPending = true;
                sPendingLevelName = name;
                sPendingLevelIndex = index;
                return;
            }
            DoLoadLevel(name, index);
        }

        // Every root object not kept by DontDestroyOnLoad goes; the level's builder makes its scene;
        // the survivors and the new scene get OnLevelWasLoaded(index).
        private static void DoLoadLevel(string name, int index)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.mDestroyed && (object)go.mTransform.mParent == null && !go.mKeepOnLoad)
                {
                    Object.DestroyNow(go);
                }
            }
            sLoadedLevel = index;
            sLoadedLevelName = name;
            sLevelLoadTime = sNow;
            Action builder;
            if (LevelBuilders.TryGetValue(name, out builder))
            {
                builder();
            }
            foreach (GameObject go in SceneObjects())
            {
                if (!go.Live)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go.Behaviours())
                {
                    if (mb.mAwoken && !mb.mDestroyed)
                    {
                        Send(mb, "OnLevelWasLoaded", true, index);
                    }
                }
            }
        }
    }
}
