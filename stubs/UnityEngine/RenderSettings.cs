// Stand-in for the game engine's RenderSettings: the scene's fog density (the engine's default
// 0.01). Nothing is drawn.
namespace UnityEngine
{
    public static class RenderSettings
    {
        private static float density = 0.01f;

        public static float fogDensity
        {
            get { return density; }
            set { density = value; }
        }
    }
}
