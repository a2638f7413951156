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
        /// Starts the script's method of that name (it takes no parameters) as a coroutine that
        /// StopCoroutine(methodName) can stop.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            if (!ScriptMessages.Has(this, methodName))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return CoroutineRunner.Start(this, ScriptMessages.Call(this, methodName) as IEnumerator, methodName);
        }

        /// <summary>
        /// Stops the coroutines of this script that were started by that method name. As in the
        /// engine, a coroutine started from an IEnumerator (StartCoroutine(Method())) has no name
        /// to be stopped by.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            CoroutineRunner.StopByName(this, methodName);
        }

        /// <summary>Stops the coroutine that StartCoroutine returned.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            CoroutineRunner.Stop(routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
