// Stand-in for the game engine's Texture: the base of the image assets, with their size. No pixels
// are kept.
namespace UnityEngine
{
    public class Texture : Object
    {
        private int textureWidth;
        private int textureHeight;

        internal Texture(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }
    }
}
