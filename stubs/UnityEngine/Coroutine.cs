// Stand-in for Unity's engine: Coroutine and the yield instructions (WaitForSeconds on scaled time, WaitForEndOfFrame).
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
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal float resumeAt;
        internal int yieldFrame;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // True when the routine should run again in the current phase of the frame loop.
        internal bool Ready(bool endOfFrame)
        {
            if (done || yieldFrame == Time.frameCount && !(endOfFrame && wait == Wait.EndOfFrame))
                return false;
            switch (wait)
            {
                case Wait.NextFrame: return !endOfFrame;
                case Wait.Seconds: return !endOfFrame && Time.time >= resumeAt;
                case Wait.EndOfFrame: return endOfFrame;
                default: return false;
            }
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            if (done)
                return;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (done)
                return;
            if (!more)
            {
                Finish();
                return;
            }
            object yielded = routine.Current;
            yieldFrame = Time.frameCount;
            // Any other yielded value, such as an AsyncOperation or WaitForFixedUpdate, waits only
            // one frame here. Unity instead waits for the operation to finish or for the next
            // physics step.
            wait = Wait.NextFrame;
            if (yielded is WaitForSeconds)
            {
                wait = Wait.Seconds;
                resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
            }
            else if (yielded is WaitForEndOfFrame)
                wait = Wait.EndOfFrame;
            else if (yielded is IEnumerator || yielded is Coroutine)
            {
                Coroutine child = yielded as Coroutine ?? owner.StartCoroutine((IEnumerator)yielded);
                if (child != null && !child.done)
                {
                    wait = Wait.Other;
                    child.waiters.Add(this);
                }
            }
        }

        void Finish()
        {
            done = true;
            owner.running.Remove(this);
            foreach (Coroutine waiter in waiters.ToArray())
                if (!waiter.done && waiter.wait == Wait.Other)
                    waiter.Step();
            waiters.Clear();
        }

        internal void Stop()
        {
            done = true;
            owner.running.Remove(this);
        }
    }
}
