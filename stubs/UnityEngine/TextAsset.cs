// Stand-in for the game engine's TextAsset: the text of a text file among the assets. The host makes
// one from a string.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        // For Instantiate, which fills in every field of the copy.
        private TextAsset()
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
            name = "";
        }

        public string text
        {
            get { return content; }
        }
    }
}
