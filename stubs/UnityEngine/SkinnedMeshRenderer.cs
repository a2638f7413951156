// Stand-in for the game engine's SkinnedMeshRenderer: the renderer of an animated character. It adds
// nothing to Renderer here.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
