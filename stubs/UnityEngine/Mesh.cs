// Stand-in for the game engine's Mesh: its vertices, texture coordinates and triangles. As in the
// engine, the arrays are copied in and out, so changing a returned array changes nothing until it
// is assigned back. As in the engine, vertices too few for the triangles, or triangles pointing
// past the vertices, are refused with an error and the mesh keeps its arrays; Clear empties it.
// Nothing is drawn.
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
            set
            {
                Vector3[] given = value == null ? new Vector3[0] : value;
                if (System.Array.Exists(meshTriangles, i => i >= given.Length))
                {
                    Debug.LogError("Mesh.vertices is too small. An index in the triangles array is pointing past the vertices array.");
                    return;
                }
                meshVertices = (Vector3[])given.Clone();
            }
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
            set
            {
                int[] given = value == null ? new int[0] : value;
                if (System.Array.Exists(given, i => i < 0 || i >= meshVertices.Length))
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return;
                }
                meshTriangles = (int[])given.Clone();
            }
        }

        public void Clear()
        {
            meshVertices = new Vector3[0];
            meshUv = new Vector2[0];
            meshTriangles = new int[0];
        }

        /// <summary>The engine recomputes the bounding box here; nothing in this stand-in reads it.</summary>
        public void RecalculateBounds()
        {
        }
    }
}
