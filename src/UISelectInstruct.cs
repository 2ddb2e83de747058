/*
 * Stores a target RectTransform given to SetPos. Open is overridden empty, so it never calls the
 * base Open, and the update hooks do nothing.
 */
using UnityEngine;
public class UISelectInstruct : UIBase
{
    public RectTransform elementRect;
    private RectTransform targetRect;
    private Vector3 prePos;
    public void SetPos(RectTransform targetRect)
    {
        this.targetRect = targetRect;
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Open()
    {
    }

    void Update()
    {
    }
    void CheckUIStateAndCloseSelf()
    {
    }
}
