using TMPro;
using UnityEngine;

/// <summary>
/// Sizes a board to the text it holds: the text's size plus fixed padding. Call ForceRefreshSize
/// after the text changes; the owning fitter then sums the boards.
/// </summary>
public class BoardScaleFromContent : MonoBehaviour
{
    [Header("要調整大小的底板(沒指定則是自己)")]
    public RectTransform board;
    [Header("內容文字")]
    public TMP_Text content;
    [Header("額外的寬")]
    public float anotherAddWidth;
    [Header("額外的高")]
    public float anotherAddHeight;

    public void ForceRefreshSize()
    {
        if (board == null)
        {
            board = transform as RectTransform;
        }
        if (board == null || content == null)
        {
            return;
        }

        // 文字隱藏時只留下額外空間
        Vector2 textSize = Vector2.zero;
        if (content.gameObject.activeSelf)
        {
            textSize = content.textBounds.size;
        }
        board.sizeDelta = new Vector2(textSize.x + anotherAddWidth, textSize.y + anotherAddHeight);
    }
}
