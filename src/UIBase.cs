/*
 * Base for UI panels: it hides itself at Start, and Open and Close switch visibility and the
 * isOpen flag. When enabled, they also open or close the shared frame background and the button
 * tip bar.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    [HideInInspector] public bool isOpen;
    [Header("是否會使用共用背景框")]
    [SerializeField]
    private bool isUseUICommonFrameBg;

    /// <summary>
    /// Subclasses that override this without calling base stay visible at start.
    /// </summary>
    public virtual void Start() {
        Hide();
    }
    public void Hide(){
        gameObject.SetActive(false);
    }

    public void Show(){
        gameObject.SetActive(true);
    }
    public virtual void Open(){
        isOpen = true;
        Show();
        // The shared frame and the tip bar follow this panel's open and close.
        if (isUseUICommonFrameBg) {
            MyGame.m.uiCommonFrameBg.Open();
            MyGame.m.uiButtonActionTipBar.Open();
        }
    }
    public virtual void Close(){
        isOpen = false;
        Hide();
        if (isUseUICommonFrameBg) {
            MyGame.m.uiCommonFrameBg.Close();
            MyGame.m.uiButtonActionTipBar.Close();
        }
    }


}
