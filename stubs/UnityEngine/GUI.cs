// Stand-in for the game engine's immediate-mode GUI (used from OnGUI). Nothing is drawn. Button is
// true in the frame the left mouse button goes down inside its rect; GUI coordinates count y from
// the top of the screen, Input's mouse position from the bottom.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Vector3 mouse = Input.mousePosition;
            Vector2 guiPoint = new Vector2(mouse.x, Screen.height - mouse.y);
            return Input.GetMouseButtonDown(0) && position.Contains(guiPoint);
        }

        public static void Label(Rect position, string text)
        {
        }
    }
}
