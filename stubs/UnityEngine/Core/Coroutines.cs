// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// and the scheduler the frame loop runs (null = next frame, seconds of scaled time, end of frame, nested).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Coroutines.Wait wait;
        internal double until;
        internal int frame;
        internal Coroutine waitingOn;
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other }

        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static bool CanStart(MonoBehaviour owner)
        {
            if (owner.gameObject.activeInHierarchy && !owner.dying)
            {
                return true;
            }
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return false;
        }

        // Runs the body at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || !CanStart(owner))
            {
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            all.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Stop(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.frame = Time.frameCount;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    co.wait = Wait.Other;
                    co.waitingOn = other;
                    return;
                }
                if (current is WaitForSeconds w)
                {
                    co.wait = Wait.Seconds;
                    co.until = Time.now + w.seconds;
                    return;
                }
                co.wait = current is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            Stop(co);
            foreach (Coroutine waiter in all.ToArray())
            {
                if (!waiter.done && waiter.waitingOn == co)
                {
                    waiter.waitingOn = null;
                    Advance(waiter);
                }
            }
        }

        static void Stop(Coroutine co)
        {
            co.done = true;
            all.Remove(co);
        }

        // One pass of the frame loop: endOfFrame picks the WaitForEndOfFrame ones, else the others that are due.
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in all.ToArray())
            {
                if (co.done || (co.wait == Wait.EndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool due = co.wait switch
                {
                    Wait.NextFrame => co.frame < Time.frameCount,
                    Wait.Seconds => co.frame < Time.frameCount && Time.now + EngineLoop.Epsilon >= co.until,
                    Wait.Other => co.waitingOn.done,
                    _ => true
                };
                if (due)
                {
                    co.waitingOn = null;
                    Advance(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner) => StopWhere(co => ReferenceEquals(co.owner, owner));

        internal static void StopByName(MonoBehaviour owner, string methodName) => StopWhere(co => ReferenceEquals(co.owner, owner) && co.methodName == methodName);

        static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in all.FindAll(match))
            {
                Stop(co);
            }
        }
    }
}
