// Stand-in for the game engine's GUIText: a text shown on the screen, with its colour (white at
// first). Nothing is drawn.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        private string guiText = "";
        private Color textColor = new Color(1f, 1f, 1f, 1f);

        public string text
        {
            get { return guiText; }
            set { guiText = value; }
        }

        public Color color
        {
            get { return textColor; }
            set { textColor = value; }
        }
    }
}
