// Stand-in for Unity's coroutines (no engine here): WaitForSeconds, CustomYieldInstruction and Coroutine.
// A coroutine is a stack of iterators: a yielded IEnumerator (a CustomYieldInstruction too) runs inside its parent, which
// goes on when it ends; yield null waits a frame, WaitForSeconds the time, a yielded Coroutine its end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class Coroutine
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        private readonly List<IEnumerator> stack = new List<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;
        private double resumeAt;
        private bool done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Add(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.Stop();
                }
            }
        }

        // Runs until the next yield that waits.
        private void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack[stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.RemoveAt(stack.Count - 1);
                    done = stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Add(nested);
                    continue;
                }
                waitingFor = yielded;
                yieldFrame = Time.frame;
                resumeAt = yielded is WaitForSeconds w ? Time.now + w.seconds : 0.0;
                return;
            }
        }

        private bool Ready()
        {
            if (Time.frame <= yieldFrame)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.now >= resumeAt - 1e-6;
            }
            if (waitingFor is Coroutine other)
            {
                return other.done;
            }
            return true;
        }

        // Step (4) of the frame.
        internal static void ResumeAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.owner.destroyed)
                {
                    c.Stop();
                }
                if (!c.done && c.Ready())
                {
                    c.Advance();
                }
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Reset()
        {
            running.Clear();
        }
    }
}
