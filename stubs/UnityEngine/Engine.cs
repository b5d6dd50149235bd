// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Not Unity API: the host's side of the engine. The host builds objects, marks prefabs,
    /// fills Resources/Input/Screen/PlayerPrefs, and calls Step once per frame. Inside it keeps
    /// the live scene and runs the MonoBehaviour life cycle.
    /// </summary>
    public static class Engine
    {
        // Every GameObject made (live ones and prefab ones), in creation order; destroyed ones are
        // dropped at the end of each frame.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        static bool inFrame;

        /// <summary>
        /// Runs one frame of dt seconds: advances Time, then Start (for behaviours not started yet),
        /// FixedUpdate, trigger checks (OnTriggerEnter), Update, Invoke calls and coroutines,
        /// Animation/Animator advance, LateUpdate, OnGUI, and last the due Destroy calls.
        /// Objects created during the frame get their first Start/Update in the next frame.
        /// </summary>
        public static void Step(float dt)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called from inside a frame.");
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                var behaviours = new List<MonoBehaviour>();
                var tickers = new List<Behaviour>();
                foreach (GameObject g in objects)
                {
                    if (!g.LiveActive) continue;
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb) behaviours.Add(mb);
                        else if (c.Ticks) tickers.Add((Behaviour)c);
                    }
                }
                foreach (MonoBehaviour mb in behaviours)
                    if (!mb.started && CanRun(mb)) { mb.started = true; Call(mb, Msg.Start); }
                RunPhase(behaviours, Msg.FixedUpdate);
                Physics.UpdateTriggers();
                RunPhase(behaviours, Msg.Update);
                Scheduler.RunFrame();
                foreach (Behaviour b in tickers)
                    if (!b.destroyed && b.enabledFlag && b.go.LiveActive) b.Tick(Time.deltaTime);
                RunPhase(behaviours, Msg.LateUpdate);
                RunPhase(behaviours, Msg.OnGUI);
                RunDueDestroys();
                objects.RemoveAll(g => g.destroyed);
                Input.EndFrame();
            }
            finally { inFrame = false; }
        }

        /// <summary>
        /// Starts over: destroys every live object (OnDisable/OnDestroy run), drops prefabs,
        /// Resources, PlayerPrefs, Input, pending coroutines/invokes/destroys, sets Time to 0,
        /// Random to its default seed, and Screen/Application/SystemInfo to their defaults. With
        /// keepPlayerPrefs the saved game stays, as when the player starts the scene again.
        /// </summary>
        public static void Reset(bool keepPlayerPrefs = false)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Reset called from inside a frame.");
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.tf.parentTf == null && g.IsLive) DestroyNow(g, false);
            foreach (GameObject g in objects.ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroys.Clear();
            Scheduler.Clear();
            Physics.ClearPairs();
            Resources.Clear();
            if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
            Input.Clear();
            Time.Reset();
            Random.InitState(Random.DefaultSeed);
            Screen.width = 1280;
            Screen.height = 720;
            Application.isEditor = false;
            SystemInfo.deviceModel = "PC";
            Shader.ClearCache();
        }

        /// <summary>
        /// Marks root (and everything under it, now or later) as a prefab asset: no life-cycle
        /// calls, coroutines or triggers, not found by Find/FindObjectOfType/Physics. Instantiate
        /// makes live copies. Mark the root before adding scripts, so their Awake does not run.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            if (Object.IsNull(root)) throw new ArgumentNullException(nameof(root));
            root.prefabRoot = true;
            foreach (GameObject g in root.Subtree())
                foreach (Component c in g.components)
                {
                    if (c is Behaviour b) b.liveEnabled = false;
                    if (c is MonoBehaviour mb) Scheduler.Forget(mb);
                }
            return root;
        }

        static bool CanRun(MonoBehaviour mb) => !mb.destroyed && mb.enabledFlag && mb.go.LiveActive;

        static void RunPhase(List<MonoBehaviour> behaviours, Msg msg)
        {
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && CanRun(mb)) Call(mb, msg);
        }

        // ---- life cycle -------------------------------------------------------------------

        // Brings one component in line with its object's state: Awake once when first live and
        // active, then OnEnable/OnDisable when (live, active, enabled) changes.
        internal static void Refresh(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || b.go == null) return;
            GameObject g = b.go;
            bool live = g.LiveActive;
            if (live && b is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Msg.Awake);
                if (mb.destroyed) return;
                live = g.LiveActive;
            }
            bool want = live && b.enabledFlag;
            if (want == b.liveEnabled) return;
            b.liveEnabled = want;
            if (!want && g.InPrefab) return;  // moved into a prefab: silently
            if (b is MonoBehaviour m) Call(m, want ? Msg.OnEnable : Msg.OnDisable);
            else b.LiveEnabledChanged(want);
        }

        // After an activation / parent change: every object of the subtree, in hierarchy order.
        internal static void RefreshTree(GameObject root)
        {
            if (root == null || root.destroyed) return;
            foreach (GameObject g in root.Subtree())
            {
                if (g.destroyed) continue;
                bool live = g.LiveActive;
                foreach (Component c in g.components.ToArray())
                {
                    if (!live && c is MonoBehaviour mb && mb.routines.Count > 0) Scheduler.Stop(mb, null);
                    Refresh(c);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj) || IsAsset(obj)) return;
            pendingDestroys.Add((obj, Time.now + t));
        }

        static bool IsAsset(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.go;
            if (g == null || !g.InPrefab) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            return true;
        }

        static void RunDueDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            var due = pendingDestroys.FindAll(p => p.due <= Time.now + 1e-6);
            pendingDestroys.RemoveAll(p => p.due <= Time.now + 1e-6);
            foreach (var p in due) DestroyNow(p.obj, true);
        }

        /// Destroys at once: OnDisable, then OnDestroy (for scripts that woke), then the object
        /// leaves the scene and its parent and compares equal to null.
        internal static void DestroyNow(Object obj, bool checkedAsset)
        {
            if (Object.IsNull(obj) || (!checkedAsset && IsAsset(obj))) return;
            if (obj is GameObject g)
            {
                if (g.dying) return;
                List<GameObject> tree = g.Subtree();
                foreach (GameObject x in tree) x.dying = true;
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is Behaviour b && b.liveEnabled) Disable(b);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, Msg.OnDestroy);
                g.tf.parentTf?.children.Remove(g.tf);
                g.tf.parentTf = null;
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) Scheduler.Forget(mb);
                    }
                }
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.liveEnabled) Disable(b);
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) Call(mb, Msg.OnDestroy);
                    Scheduler.Forget(mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Disable(Behaviour b)
        {
            b.liveEnabled = false;
            if (b is MonoBehaviour mb) Call(mb, Msg.OnDisable);
            else b.LiveEnabledChanged(false);
        }

        // ---- messages ---------------------------------------------------------------------

        internal enum Msg { Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy, OnTriggerEnter }
        static readonly string[] msgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// All instance methods of that name on the class and its bases down to MonoBehaviour
        /// (private ones included), most derived first, overridden ones once.
        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MemberInfo member in t.GetMember(name, MemberTypes.Method, flags))
                {
                    var m = (MethodInfo)member;
                    if (m.IsGenericMethodDefinition) continue;
                    MethodInfo baseDef = m.GetBaseDefinition();
                    if (!list.Exists(x => x.GetBaseDefinition() == baseDef)) list.Add(m);
                }
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        static MethodInfo Message(Type type, Msg msg)
        {
            if (!messageCache.TryGetValue(type, out MethodInfo[] table))
            {
                table = new MethodInfo[msgNames.Length];
                for (int i = 0; i < table.Length; i++)
                {
                    MethodInfo[] ms = FindMethods(type, msgNames[i]);
                    if ((Msg)i == Msg.OnTriggerEnter)
                        table[i] = Array.Find(ms, m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider)));
                    table[i] ??= Array.Find(ms, m => m.GetParameters().Length == 0);
                }
                messageCache[type] = table;
            }
            return table[(int)msg];
        }

        internal static void Call(MonoBehaviour mb, Msg msg, object arg = null)
        {
            MethodInfo m = Message(mb.GetType(), msg);
            if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        /// Calls a script method; an exception is logged (Debug.LogError) and the frame goes on.
        /// A returned IEnumerator is run as a coroutine (e.g. `IEnumerator Start()`).
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception ex) { LogException(ex); return; }
            if (result is IEnumerator e && !mb.destroyed) Scheduler.Start(mb, e, m.Name);
        }

        internal static void LogException(Exception ex) =>
            Debug.Write(LogType.Error, ex.GetType().FullName + ": " + ex.Message, ex.StackTrace ?? "");

        internal static void SendTrigger(Collider receiverCollider, Collider other)
        {
            GameObject g = receiverCollider.go;
            if (Object.IsNull(g) || !g.LiveActive) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, Msg.OnTriggerEnter, other);
        }

        /// SendMessage(Upwards): every MonoBehaviour (enabled or not) of an active object that has
        /// a method of that name with no parameter or one matching the value.
        internal static void SendMessage(GameObject g, string method, object value, SendMessageOptions options, bool upwards)
        {
            int receivers = 0;
            for (Transform t = g.tf; t != null; t = upwards ? t.parentTf : null)
            {
                GameObject x = t.go;
                if (x.destroyed || !x.activeInHierarchy) continue;
                foreach (Component c in x.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    MethodInfo[] ms = FindMethods(mb.GetType(), method);
                    if (ms.Length == 0) continue;
                    receivers++;
                    MethodInfo pick = null;
                    object[] args = null;
                    if (value != null)
                        pick = Array.Find(ms, m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                    if (pick != null) args = new[] { value };
                    else pick = Array.Find(ms, m => m.GetParameters().Length == 0);
                    if (pick == null && value == null)
                    {
                        pick = Array.Find(ms, m => m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType);
                        args = new object[] { null };
                    }
                    if (pick == null)
                    {
                        Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name);
                        continue;
                    }
                    Call(mb, pick, args);
                }
            }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }
}
