// Stand-in for the game engine's HumanBodyBones: the bones of a humanoid that the scripts ask an
// Animator for (the engine's numbering).
namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0
    }
}
