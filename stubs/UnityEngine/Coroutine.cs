// Stand-in for the game engine's Coroutine: a routine started by MonoBehaviour.StartCoroutine. A
// coroutine may yield it to wait until it has finished. The engine runs it (see CoroutineRunner).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;

        // The method name, only for a coroutine started by name.
        internal string methodName;

        internal bool finished;
        internal bool failed;

        // True for a routine yielded directly as an IEnumerator: it is part of its parent, so an
        // exception in it ends the parent too.
        internal bool partOfParent;

        // What it waits for since its last step, and the frame of that step.
        internal int stepFrame;
        internal double resumeAt;
        internal Coroutine waitingOn;
        internal CustomYieldInstruction waitingFor;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
