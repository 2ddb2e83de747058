using TMPro;
using UnityEngine;

public class ButtonLinkTip : MonoBehaviour
{
    public ButtonTip                buttonTipExtra;
    public ButtonTip                buttonTip;
    public TextMeshProUGUI          textMesh;
    public CommonContentSizeFitter  sizeFitter;
    /// <summary>
    /// Boards are sized from their content, so the script execution order must match the draw
    /// order.
    /// </summary>
    public BoardScaleFromContent[]  boardScaleFromContents; // 描画順に合わせてDefaultExecutionOrderにしておくこと
    public bool                     isDebug;
}
