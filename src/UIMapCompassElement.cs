/*
 * Holds the text, images and animator of one compass entry, which CompassTask drives.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMapCompassElement : MonoBehaviour
{
    public TextMeshProUGUI textMesh;
    public Image image;
    public Image oustSide;
    public Animator animator;
    private int currentWidth = 0;

    void Update()
    {
    }


    void ReSize()
    {
    }


}
