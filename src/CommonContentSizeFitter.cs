/*
 * Sets one RectTransform's size to the summed sizes of the listed items that are active, plus
 * fixed padding on each axis. RefreshSizeDelay postpones the measurement so that sizes changed
 * this frame are read after they settle.
 */
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public class CommonContentSizeFitter : MonoBehaviour
{
    [SerializeField]
    RectTransform selfRectTransforms;

    [SerializeField]
    RectTransform[] rectTransforms;

    [SerializeField]
    float anotherAddWidth;

    [SerializeField]
    float anotherAddHeight;



    public void RefreshSizeDelay()
    {
        StartCoroutine(RefreshSizeDelayCoroutine());

    }

    IEnumerator RefreshSizeDelayCoroutine()
    {
        // Waits one frame, then until the end of the following frame, before measuring.
        yield return null;
        yield return new WaitForEndOfFrame();
        RefreshSize();
    }


    public void RefreshSize()
    {
        float w = 0f;
        float h = 0f;

        foreach (var item in rectTransforms)
        {
            // activeSelf ignores parents, so an item whose parent is inactive is still counted.
            if (item.gameObject.activeSelf)
            {
                // Both axes are summed. For example, active items of 100x20 and 50x30 give 150x50
                // before padding.
                w += item.sizeDelta.x;
                h += item.sizeDelta.y;
            }

        }

        selfRectTransforms.sizeDelta = new Vector2(w + anotherAddWidth, h + anotherAddHeight);
    }
}
