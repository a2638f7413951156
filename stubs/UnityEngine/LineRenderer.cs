// Stand-in for the game engine's LineRenderer: keeps the line's points, colours and widths; draws
// nothing.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];
        private Color startColor = new Color(1f, 1f, 1f, 1f);
        private Color endColor = new Color(1f, 1f, 1f, 1f);
        private float startWidth = 1f;
        private float endWidth = 1f;

        /// <summary>The number of points, as SetVertexCount set it.</summary>
        public int positionCount
        {
            get { return positions.Length; }
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        /// <summary>Resizes the line, keeping the points that still fit; new points are at the origin.</summary>
        public void SetVertexCount(int count)
        {
            if (count < 0)
            {
                count = 0;
            }
            Vector3[] resized = new Vector3[count];
            for (int i = 0; i < count && i < positions.Length; i++)
            {
                resized[i] = positions[i];
            }
            positions = resized;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return new Vector3(0f, 0f, 0f);
            }
            return positions[index];
        }
    }
}
