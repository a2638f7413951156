// Stand-in for the game engine's RectTransform: the Transform of a UI object. Adding one to a game
// object replaces its Transform (keeping pose, parent and children), as in the engine.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
