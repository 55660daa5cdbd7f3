// Stand-in for Unity's LayerMask: a bit mask of layers, and the layer names (Unity's built-in ones, plus the
// project's own given with LayerMask.Register).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] == layerName) return i;
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        }

        // Stand-in: names a user layer (8 to 31), as a project's layer settings do.
        public static void Register(int layer, string layerName)
        {
            if (layer < 8 || layer > 31)
            {
                Debug.LogError("User layers are 8 to 31: " + layer);
                return;
            }
            s_Names[layer] = layerName;
        }
    }
}
