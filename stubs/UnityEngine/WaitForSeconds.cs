// Stand-in for the game engine's WaitForSeconds: a coroutine yielding it resumes on the first frame
// at which that many seconds of scaled time (Time.time) have passed.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
