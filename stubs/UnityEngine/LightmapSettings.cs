// Stand-in for the game engine's LightmapSettings: the lightmaps the scene uses (none at first).
namespace UnityEngine
{
    public static class LightmapSettings
    {
        private static LightmapData[] maps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            get { return maps; }
            set { maps = value ?? new LightmapData[0]; }
        }
    }
}
