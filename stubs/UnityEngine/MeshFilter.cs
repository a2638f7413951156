// Stand-in for the game engine's MeshFilter: holds the mesh of an object.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh sharedMesh;

        /// <summary>
        /// As in the engine: with no mesh a new empty one is made; a mesh this filter shares (with
        /// the other clones of a prefab, for one) is copied on the first read so that changes to it
        /// stay on this object. A mesh assigned here is taken as this filter's own.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                    sharedMesh.owner = this;
                }
                else if (!ReferenceEquals(sharedMesh.owner, this))
                {
                    Mesh instance = new Mesh(sharedMesh);
                    instance.name = sharedMesh.name + " Instance";
                    instance.owner = this;
                    sharedMesh = instance;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }
}
