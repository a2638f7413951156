// Stand-in for the game engine's NavMeshObstacle: holds its radius (and, as a Behaviour, enabled);
// the stand-in's agents walk straight and do not steer round it.
namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        public float radius { get; set; } = 0.5f;
    }
}
