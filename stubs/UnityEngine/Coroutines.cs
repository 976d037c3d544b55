// Stand-in for Unity's yield instructions, Coroutine and the coroutine scheduler of the player loop (simulated time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>
    /// In Unity both WaitForSeconds and Coroutine derive from YieldInstruction; here neither does,
    /// so code that holds them as a YieldInstruction will not compile against this stub.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal double resumeAt = double.NegativeInfinity;
        internal Coroutine waitFor;
        internal int lastFrame;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        // runs at once up to the first yield, as Unity does
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.Live)
            {
                EngineHost.Log($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = EngineHost.frame;
            c.waitFor = null;
            c.resumeAt = double.NegativeInfinity;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineHost.LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.clock + w.seconds;
                else if (y is Coroutine other) c.waitFor = other;
                return;
            }
            running.Remove(c);
            // those waiting on it go on at once
            foreach (Coroutine waiting in running.ToArray())
                if (waiting.waitFor == c && !waiting.done) Step(waiting);
        }

        // after Update: resume those whose wait is over (not twice in one frame)
        internal static void Tick()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.lastFrame >= EngineHost.frame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.Live) { Stop(x => x == c); continue; }
                if (c.waitFor != null ? !c.waitFor.done : Time.clock + 1e-6 < c.resumeAt) continue;
                Step(c);
            }
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running)
                if (match(c)) c.done = true;
            running.RemoveAll(match);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }
    }
}
