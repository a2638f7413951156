// Stand-in for the game engine's UI Image: a picture on the UI, with how much of it is filled
// (all of it at first, clamped to 0..1 as in the engine).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
