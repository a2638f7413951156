// Stand-in for the game engine's LayerMask: a bit mask of layers (bit `1 << layer`), converting to
// and from int, and the layer names: the engine's built-in ones, and each new name gets its own user
// layer from 8 upward, remembered until the engine is reset (as a project's layer settings would).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private const int FirstUserLayer = 8;
        private const int LayerCount = 32;

        private static readonly Dictionary<string, int> builtInLayers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };

        private static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        // The layer index of that name; -1 for no name or when all 24 user layers are taken.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int layer;
            if (builtInLayers.TryGetValue(layerName, out layer) || userLayers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            layer = FirstUserLayer + userLayers.Count;
            if (layer >= LayerCount)
            {
                return -1;
            }
            userLayers[layerName] = layer;
            return layer;
        }

        // Forgets the user layer names (called when the engine is reset).
        internal static void EngineReset()
        {
            userLayers.Clear();
        }
    }
}
