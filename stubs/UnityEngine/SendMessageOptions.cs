// Stand-in for the game engine's SendMessageOptions: whether a message with no receiver is an error.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
