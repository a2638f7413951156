// Stand-in for the game engine's UI Graphic: the base of the UI's drawn elements, with their
// colour (white at first). Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color graphicColor = new Color(1f, 1f, 1f, 1f);

        public Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }
    }
}
