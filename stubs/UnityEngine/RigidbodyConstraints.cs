// Stand-in for the game engine's RigidbodyConstraints: the axes a Rigidbody is kept from moving or
// turning along. Only the value the scripts use (no constraint, the engine's 0) is here; the
// stand-in's bodies do not turn.
namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0
    }
}
