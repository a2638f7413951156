// Stand-in for the game engine's MonoBehaviour: the base of the game's scripts. The engine finds
// their messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, and
// the ones sent by SendMessage) by reflection, on any access level. Coroutines run on the
// engine's frames (see CoroutineRunner) and stop when the object is deactivated or destroyed.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield, then on later frames as its yields
        /// allow. Fails (logged, null) when the object is not active.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return CoroutineRunner.Start(this, routine);
        }

        /// <summary>
        /// Stops the coroutines of this script that were started by that method name. As in the
        /// engine, a coroutine started from an IEnumerator (StartCoroutine(Method())) has no name
        /// to be stopped by; the game starts every coroutine that way, so this stops none of them.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            CoroutineRunner.StopByName(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
