// Stand-in for the game engine's Mesh: its vertices, texture coordinates and triangles. As in the
// engine, the arrays are copied in and out, so changing a returned array changes nothing until it
// is assigned back. The arrays are stored as given (the engine's checks of their sizes against
// each other are not made). Nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private Vector2[] meshUv = new Vector2[0];
        private int[] meshTriangles = new int[0];

        // The mesh filter that has this mesh as its own instance (see MeshFilter.mesh).
        internal MeshFilter owner;

        public Mesh()
        {
            name = "";
        }

        internal Mesh(Mesh source)
        {
            meshVertices = (Vector3[])source.meshVertices.Clone();
            meshUv = (Vector2[])source.meshUv.Clone();
            meshTriangles = (int[])source.meshTriangles.Clone();
            name = source.name;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// <summary>Vertex indices, three to a triangle.</summary>
        public int[] triangles
        {
            get { return (int[])meshTriangles.Clone(); }
            set { meshTriangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        /// <summary>The engine recomputes the bounding box here; nothing in this stand-in reads it.</summary>
        public void RecalculateBounds()
        {
        }
    }
}
