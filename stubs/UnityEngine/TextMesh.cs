// Stand-in for the game engine's TextMesh: text shown in the 3D world. Only the text is kept.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        private string meshText = "";

        public string text
        {
            get { return meshText; }
            set { meshText = value; }
        }
    }
}
