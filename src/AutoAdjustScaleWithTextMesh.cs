/*
 * Each frame, scales this object to the text mesh's rendered text bounds plus the same margin on
 * both axes.
 */
using TMPro;
using UnityEngine;

public class AutoAdjustScaleWithTextMesh : MonoBehaviour
{
    public TextMeshPro textMeshPro;

    [Header("預留空間")]
    public float space;
    private void Update()
    {
        transform.localScale = new Vector2(textMeshPro.textBounds.size.x + space, textMeshPro.textBounds.size.y + space);
    }
}
