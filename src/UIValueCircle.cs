/*
 * Each LateUpdate puts the circle image at the main camera's screen position of the stand object,
 * with no canvas scaling.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIValueCircle : MonoBehaviour
{
    [SerializeField] private Image valueCircle = null;

    void Start()
    {

    }

    void LateUpdate()
    {
        if (valueCircle != null)
        {
            valueCircle.rectTransform.anchoredPosition3D = Camera.main.WorldToScreenPoint(MyGame.m.stand.transform.position);
        }
    }
}
