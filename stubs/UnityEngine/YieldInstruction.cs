// Stand-in for the game engine's YieldInstruction: the base of what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
