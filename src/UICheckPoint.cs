/*
 * Holds references to one checkpoint marker's image, label and rect, which UIBossHp positions and
 * recolors.
 */
using UnityEngine;
using UnityEngine.UI;
public class UICheckPoint : MonoBehaviour
{
    public Image image;
    public TMPro.TextMeshProUGUI textMesh;
    public RectTransform rectTransform;
}
