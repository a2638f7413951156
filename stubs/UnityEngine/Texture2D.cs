// Stand-in for the game engine's Texture2D: a blank image of a given size (no pixels are kept).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // For Instantiate, which fills in every field of the copy.
        private Texture2D() : base(0, 0)
        {
        }

        public Texture2D(int width, int height) : base(width, height)
        {
            name = "";
        }
    }
}
