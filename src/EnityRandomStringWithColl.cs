/*
 * Shows a random localized line and then fits a box collider around the rendered text. OnEnable
 * picks a tag at random, loads its text and flags a refresh. Update waits for TextMeshPro to
 * report non-zero text bounds and then sizes the collider once.
 */
using TMPro;
using UnityEngine;

public class EnityRandomStringWithColl : MonoBehaviour
{
    public BoxCollider2D boxColl;

    public TextMeshPro textMeshPro;

    public string[] tags;

    private bool isNewRefresh;

    private void OnEnable()
    {
        int num = Random.Range(0, tags.Length);
        textMeshPro.text = MyGame.m.resDataBase.GetLanguageAssetData("langSceneDrama", tags[num]);
        isNewRefresh = true;
    }

    private void Update()
    {
        if (!isNewRefresh)
        {
            return;
        }
        if (boxColl == null)
        {
            return;
        }
        // Text bounds stay zero until TextMeshPro has laid out the new text, so the fitting is
        // retried each frame until they are non-zero.
        if (textMeshPro.textBounds.size.x == 0f && textMeshPro.textBounds.size.y == 0f)
        {
            return;
        }
        bool isMultiLine = false;
        // Text taller than 1.8 units is treated as several lines and gets a collider 1 unit tall;
        // single-line text gets 0.7.
        if ((double)textMeshPro.textBounds.size.y > 1.8)
        {
            isMultiLine = true;
        }
        switch (MyGame.m.language)
        {
            case Language.RUS:
                if (isMultiLine)
                {
                    // The x offset is the bounds centre, and the width is the text width minus
                    // 1.2. For bounds min.x -3 and width 6, the offset x is 0 and the width is
                    // 4.8. Russian multi-line text also lowers the collider by 0.15.
                    boxColl.offset = new Vector2(textMeshPro.textBounds.min.x + textMeshPro.textBounds.size.x * 0.5f, textMeshPro.textBounds.center.y - 0.15f);
                    boxColl.size = new Vector2(textMeshPro.textBounds.size.x - 1.2f, 1f);
                }
                else
                {
                    boxColl.offset = new Vector2(textMeshPro.textBounds.min.x + textMeshPro.textBounds.size.x * 0.5f, textMeshPro.textBounds.center.y);
                    boxColl.size = new Vector2(textMeshPro.textBounds.size.x - 1.2f, 0.7f);
                }
                // Line spacing is set after the bounds were measured, so the collider reflects the
                // layout before this change.
                textMeshPro.lineSpacing = -15f;
                break;
            default:
                if (isMultiLine)
                {
                    boxColl.offset = new Vector2(textMeshPro.textBounds.min.x + textMeshPro.textBounds.size.x * 0.5f, textMeshPro.textBounds.center.y);
                    boxColl.size = new Vector2(textMeshPro.textBounds.size.x - 1.2f, 1f);
                }
                else
                {
                    boxColl.offset = new Vector2(textMeshPro.textBounds.min.x + textMeshPro.textBounds.size.x * 0.5f, textMeshPro.textBounds.center.y);
                    boxColl.size = new Vector2(textMeshPro.textBounds.size.x - 1.2f, 0.7f);
                }
                textMeshPro.lineSpacing = -35f;
                break;
        }
        isNewRefresh = false;
    }
}
