// Stand-in for Unity's LayerMask (UnityEngine): NameToLayer over Unity's built-in layers; the project's own layer names (kept in the
// Unity project's settings, which are not here) each get the next free user layer, 8 to 31, the first time they are asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> s_UserLayers = new List<string>();

        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
            }
            if (string.IsNullOrEmpty(layerName)) return -1;
            int index = s_UserLayers.IndexOf(layerName);
            if (index < 0 && s_UserLayers.Count < 24)
            {
                s_UserLayers.Add(layerName);
                index = s_UserLayers.Count - 1;
            }
            return index < 0 ? -1 : 8 + index;
        }
    }
}
