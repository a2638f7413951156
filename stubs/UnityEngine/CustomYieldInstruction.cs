// Stand-in for the game engine's CustomYieldInstruction: a coroutine yielding it waits, checked once
// a frame, while keepWaiting is true (WWW is one: it waits until its request is done).
using System.Collections;

namespace UnityEngine
{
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

        public void Reset()
        {
        }
    }
}
