// Stand-in for the game engine's Renderer: the base of the components that would draw an object.
// Nothing is drawn; it keeps whether it is enabled and its material, and answers isVisible from
// that and the object's active state (there are no cameras to cull against).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool rendererEnabled = true;
        private Material sharedMaterial;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        /// <summary>
        /// As in the engine, the first read gives this renderer its own copy of a material it
        /// shares with others (a prefab's clones, for one), so changing it changes only this
        /// renderer. A renderer with no material gets a new blank one. A material assigned here
        /// is taken as this renderer's own.
        /// </summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null)
                {
                    sharedMaterial = new Material((Shader)null);
                    sharedMaterial.owner = this;
                }
                else if (!ReferenceEquals(sharedMaterial.owner, this))
                {
                    Material instance = new Material(sharedMaterial);
                    instance.name = sharedMaterial.name + " (Instance)";
                    instance.owner = this;
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }

        /// <summary>True while the renderer is enabled and its object is active in the scene.</summary>
        public bool isVisible
        {
            get { return rendererEnabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
