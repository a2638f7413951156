// Stand-in engine's internal hook: components of the stand-in that advance by themselves each
// frame (agents, bodies, sounds, particles, ...) implement it. After LateUpdate and the coroutines
// the engine calls EngineTick(Time.deltaTime) on each one whose object is active in the hierarchy
// and, for a Behaviour, that is enabled.
namespace UnityEngine
{
    internal interface IEngineTick
    {
        void EngineTick(float deltaTime);
    }
}
