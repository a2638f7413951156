// Stand-in for the game engine's UI Text: a text on the UI. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string uiText = "";

        public string text
        {
            get { return uiText; }
            set { uiText = value; }
        }
    }
}
