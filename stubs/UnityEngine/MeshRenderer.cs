// Stand-in for the game engine's MeshRenderer: the renderer of an object with a MeshFilter. It adds
// nothing to Renderer here.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
