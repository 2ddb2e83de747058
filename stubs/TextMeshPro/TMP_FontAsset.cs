// Stand-in for TextMeshPro's TMP_FontAsset (TMPro): a plain font asset; holds no glyphs.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
