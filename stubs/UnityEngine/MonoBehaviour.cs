// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. Messages (Awake, Start, Update, ...) are found by name through
    /// reflection; coroutines and Invoke are run by the frame loop (Engine.Step).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Routine> routines = new List<Routine>();

        /// <summary>Runs the routine up to its first yield now, then once per frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Starts the IEnumerator method of that name (private ones too), passing value when it takes one parameter.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (MethodInfo m in Engine.FindMethods(GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0 && value == null) args = null;
                else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    args = new[] { value };
                else continue;
                if (!go.LiveActive) return Scheduler.Start(this, null, methodName);  // logs the error
                IEnumerator e;
                try { e = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
                catch (Exception ex) { Engine.LogException(ex); return null; }
                return Scheduler.Start(this, e, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        /// <summary>Stops the coroutines started by that method name.</summary>
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, methodName);

        public void StopAllCoroutines() => Scheduler.Stop(this, null);

        /// <summary>Calls the method of that name after time seconds (of Time.time).</summary>
        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1f);

        /// <summary>Calls the method after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Scheduler.Invoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);

        // Instantiate: the fields Unity would serialize.
        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            cloner.CopyFields(src, this, 0);
        }
    }

    public class YieldInstruction { }

    /// <summary>`yield return new WaitForSeconds(s)` resumes once Time.time has advanced s seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Handle of a running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
        internal Coroutine() { }
    }

    /// <summary>Result of Resources.UnloadUnusedAssets; already done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    internal sealed class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal string method;
        internal readonly Coroutine handle = new Coroutine();
        internal int waitFrame;
        internal double waitTime;
        internal Coroutine waitFor;
    }

    sealed class InvokeEntry
    {
        internal MonoBehaviour owner;
        internal string method;
        internal MethodInfo info;
        internal double due;
        internal float rate;  // < 0: once
        internal bool cancelled;
    }

    /// <summary>Coroutines and Invoke calls of all behaviours, run by Engine.Step.</summary>
    internal static class Scheduler
    {
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body, string method)
        {
            if (owner.go == null || !owner.go.LiveActive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (owner.go != null ? owner.go.name : "?") + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body, method = method };
            if (body == null) { r.handle.done = true; return r.handle; }
            owner.routines.Add(r);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Finish(Routine r)
        {
            r.handle.done = true;
            r.owner.routines.Remove(r);
        }

        // Runs the body to its next yield and records what it waits for.
        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception ex) { Engine.LogException(ex); more = false; }
            if (r.handle.done) return;  // stopped from inside
            if (!more) { Finish(r); return; }
            object y = r.body.Current;
            r.waitFrame = Time.frameCount + 1;
            r.waitTime = 0;
            r.waitFor = null;
            if (y is WaitForSeconds w) r.waitTime = Time.now + w.seconds;
            else if (y is Coroutine c) r.waitFor = c;
            else if (y is IEnumerator nested) r.waitFor = Start(r.owner, nested, null);
        }

        internal static void RunFrame()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (!e.owner.go.IsLive || Time.now + 1e-6 < e.due) continue;
                if (e.rate < 0f) e.cancelled = true; else e.due += e.rate;
                Engine.Call(e.owner, e.info, null);
            }
            invokes.RemoveAll(e => e.cancelled);

            foreach (Routine r in routines.ToArray())
            {
                if (r.handle.done) continue;
                if (r.owner.destroyed || !r.owner.go.LiveActive) { Finish(r); continue; }
                if (Time.frameCount >= r.waitFrame && Time.now + 1e-6 >= r.waitTime && (r.waitFor == null || r.waitFor.done))
                    Advance(r);
            }
            routines.RemoveAll(r => r.handle.done);
        }

        internal static void Stop(MonoBehaviour owner, string method)
        {
            foreach (Routine r in owner.routines.ToArray())
                if (method == null || r.method == method) Finish(r);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            MethodInfo info = null;
            foreach (MethodInfo m in Engine.FindMethods(owner.GetType(), method))
                if (m.GetParameters().Length == 0) { info = m; break; }
            if (info == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = owner, method = method, info = info, due = Time.now + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Exists(e => !e.cancelled && ReferenceEquals(e.owner, owner) && e.method == method);

        // The behaviour is destroyed or becomes part of a prefab: drop its coroutines and invokes.
        internal static void Forget(MonoBehaviour owner)
        {
            Stop(owner, null);
            foreach (InvokeEntry e in invokes)
                if (ReferenceEquals(e.owner, owner)) e.cancelled = true;
        }

        internal static void Clear()
        {
            foreach (Routine r in routines) r.handle.done = true;
            routines.Clear();
            invokes.Clear();
        }
    }
}
