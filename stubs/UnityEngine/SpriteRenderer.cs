// Stand-in for the game engine's SpriteRenderer: a renderer with a tint colour (white at first).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        private Color tint = new Color(1f, 1f, 1f, 1f);

        public Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }
}
