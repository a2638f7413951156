// Stand-in for the game engine's Gizmos: the editor's debug drawing. Nothing is drawn; the colour
// is kept.
namespace UnityEngine
{
    public static class Gizmos
    {
        private static Color gizmoColor = new Color(1f, 1f, 1f, 1f);

        public static Color color
        {
            get { return gizmoColor; }
            set { gizmoColor = value; }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
