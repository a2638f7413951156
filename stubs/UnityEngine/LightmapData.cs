// Stand-in for the game engine's LightmapData: one lightmap's colour and direction textures.
namespace UnityEngine
{
    public class LightmapData
    {
        private Texture2D colorMap;
        private Texture2D dirMap;

        public Texture2D lightmapColor
        {
            get { return colorMap; }
            set { colorMap = value; }
        }

        public Texture2D lightmapDir
        {
            get { return dirMap; }
            set { dirMap = value; }
        }
    }
}
