// Stand-in for Unity's LayerMask (UnityEngine): layer numbers by name, "Default" 0 and the others handed out from 8 on.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "Default", 0 } };
        static int s_NextLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (!s_Layers.TryGetValue(layerName, out int layer))
            {
                layer = s_NextLayer++;
                s_Layers.Add(layerName, layer);
            }
            return layer;
        }
    }
}
