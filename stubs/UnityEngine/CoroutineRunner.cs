// Stand-in engine's internals: runs coroutines. A coroutine runs at once up to its first yield,
// then once a frame after Update as its yield allows: `null` (or anything unknown) waits one
// frame, WaitForSeconds waits in scaled time, a Coroutine waits until that one has finished (and
// resumes at once when it does), an IEnumerator is run as a nested coroutine and waited for, a
// CustomYieldInstruction waits while keepWaiting. An exception ends that coroutine and is logged.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.engineDestroyed || owner.owner == null || !owner.owner.IsLive)
            {
                string objectName = owner.owner != null ? owner.owner.name : "";
                Debug.LogError("Coroutine couldn't be started because the the game object '" + objectName + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            co.methodName = methodName;
            running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Advances a coroutine up to its next yield (or its end) and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.finished)
                {
                    return;
                }
                co.waitingOn = null;
                co.waitingFor = null;
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Finish(co, true);
                    return;
                }
                if (co.finished)
                {
                    // Stopped from inside its own step (its object was deactivated or destroyed).
                    return;
                }
                if (!more)
                {
                    Finish(co, false);
                    return;
                }
                object yielded = co.routine.Current;
                co.stepFrame = Time.frameIndex;
                if (yielded is WaitForSeconds wait)
                {
                    co.resumeAt = Time.timeExact + wait.seconds;
                    return;
                }
                if (yielded is Coroutine other)
                {
                    if (other.finished)
                    {
                        continue;
                    }
                    co.waitingOn = other;
                    other.waiters.Add(co);
                    return;
                }
                if (yielded is CustomYieldInstruction instruction)
                {
                    if (!KeepsWaiting(co, instruction))
                    {
                        if (co.finished)
                        {
                            return;
                        }
                        continue;
                    }
                    co.waitingFor = instruction;
                    return;
                }
                if (yielded is IEnumerator nested)
                {
                    Coroutine child = new Coroutine(co.owner, nested);
                    child.partOfParent = true;
                    running.Add(child);
                    co.waitingOn = child;
                    child.waiters.Add(co);
                    Step(child);
                    return;
                }
                // null and any other value: wait for the next frame.
                co.resumeAt = 0;
                return;
            }
        }

        private static bool KeepsWaiting(Coroutine co, CustomYieldInstruction instruction)
        {
            try
            {
                return instruction.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Finish(co, true);
                return false;
            }
        }

        private static void Finish(Coroutine co, bool failed)
        {
            if (co.finished)
            {
                return;
            }
            co.finished = true;
            co.failed = failed;
            foreach (Coroutine waiter in co.waiters.ToArray())
            {
                if (waiter.finished || waiter.waitingOn != co)
                {
                    continue;
                }
                if (failed && co.partOfParent)
                {
                    Finish(waiter, true);
                }
                else
                {
                    Step(waiter);
                }
            }
            co.waiters.Clear();
        }

        /// <summary>Once a frame, after Update: resumes every coroutine whose wait is over.</summary>
        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.finished || co.waitingOn != null)
                {
                    continue;
                }
                if (co.owner.engineDestroyed || co.owner.owner == null || !co.owner.owner.IsLive)
                {
                    co.finished = true;
                    continue;
                }
                bool ready;
                if (co.waitingFor != null)
                {
                    ready = !KeepsWaiting(co, co.waitingFor);
                }
                else
                {
                    ready = Time.frameIndex > co.stepFrame && Time.timeExact + 1e-6 >= co.resumeAt;
                }
                if (ready && !co.finished)
                {
                    Step(co);
                }
            }
            running.RemoveAll(c => c.finished);
        }

        /// <summary>Ends every coroutine of the script (its object was deactivated or it is destroyed).</summary>
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.finished = true;
                }
            }
        }

        /// <summary>Ends one coroutine, as StopAll and StopByName do.</summary>
        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                co.finished = true;
            }
        }

        /// <summary>Ends the script's coroutines that were started by that method name.</summary>
        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner) && co.methodName != null && co.methodName == methodName)
                {
                    co.finished = true;
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running)
            {
                co.finished = true;
            }
            running.Clear();
        }
    }
}
