// Stand-in for the game engine's Material: a shader and the values of its named colour and float
// properties. Nothing is drawn. Colour properties nobody has set read white, the default the
// engine's shaders give their colours.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Shader materialShader;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        // The renderer that has this material as its own instance (see Renderer.material).
        internal Renderer owner;

        // For Instantiate, which fills in every field of the copy.
        private Material()
        {
        }

        public Material(Shader shader)
        {
            materialShader = shader;
            name = "";
        }

        /// <summary>A copy of the source material: its shader and all its property values.</summary>
        public Material(Material source)
        {
            materialShader = source.materialShader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }

        public Shader shader
        {
            get { return materialShader; }
        }

        /// <summary>The main colour, the "_Color" property.</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            if (colors.TryGetValue(propertyName, out value))
            {
                return value;
            }
            return new Color(1f, 1f, 1f, 1f);
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            if (floats.TryGetValue(propertyName, out value))
            {
                return value;
            }
            return 0f;
        }
    }
}
