/*
 * Highlights one menu option by tinting its image and restores the colour recorded at Start when
 * deselected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAskSelectOption : MonoBehaviour
{
    public Button button;
    public TextMeshProUGUI textMeshPro;
    public Image image;
    /// <summary>
    /// Holds the default colour (transparent black) until Start has run, so an UnSelect before that
    /// clears the tint.
    /// </summary>
    Color origiColor;

    [HideInInspector] public int optionResult;//判定用 結束後動作
    [HideInInspector] public string optionEvent;//判定用事件


    private void Start(){
        origiColor = image.color;
    }

    public void Select(){
        // Half-transparent white marks the selected state.
        image.color = new Color(1f,1f,1f,0.5f);
    }

    public void UnSelect(){
        image.color = origiColor;
    }
}
