/*
 * Fades a UI panel to 0.15 alpha when the stand or any Energy entity appears under it on screen,
 * and back to 1 otherwise, easing with SmoothDamp each frame. The panel's screen rectangle comes
 * from AngleTool and is cached between frames. Close pins alpha at 1 and halts updates until Open
 * is called.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class UICoverAlpha : MonoBehaviour
{
    public RectTransform rectCheck;
    public CanvasGroup canvasGroup;
    private Rect rectOnScreen;
    private Rect preSize;
    private const float alphaOnCover = 0.15f;
    private float alphaVelocity;
    private bool isClose;
    public void Close()
    {
        isClose = true;
        canvasGroup.alpha = 1;
    }
    public void Open()
    {
        isClose = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (isClose)
        {
            return;
        }
        // The screen rect is recomputed only when rectCheck.rect differs from the last value seen.
        // preSize starts as an empty Rect, so the first frame computes it unless the rect is empty
        // too.
        if (preSize != rectCheck.rect)
        {
            rectOnScreen = AngleTool.RectTransformToScreenSpaceAdvance(rectCheck);
            preSize = rectCheck.rect;
        }
        CoverCheck();
        // SmoothDamp treats smoothTime as the approximate time to reach targetAlpha, and carries
        // the velocity between frames in alphaVelocity.
        canvasGroup.alpha = Mathf.SmoothDamp(canvasGroup.alpha, targetAlpha, ref alphaVelocity, smoothTime);
    }

    float targetAlpha = 1;//目標的alpha
    float smoothTime = 0.2f;//每幾秒平滑一次
    private void CoverCheck()
    {
        //得判斷攝影機是flat還是3D
        bool isCover = false;
        //3D模式不需要處理
        if (MyGame.m.cameraFollow != null && MyGame.m.cameraFollow.is3DViweForBattle)
        {
            // Returning here keeps whatever targetAlpha was set last.
            return;
        }
        List<Enity> energies = MyGame.m.toolLoadMusicLevel.GeEntList<Energy>();
        //所有角色座標
        if (AngleTool.CheckWorldIsCoverOnUI(MyGame.m.stand.transform.position, MyGame.m.logicCamera, rectOnScreen))
        {
            isCover = true;
        }
        else
        {
            foreach (Enity m in energies)
            {
                if (AngleTool.CheckWorldIsCoverOnUI(m.transform.position, MyGame.m.logicCamera, rectOnScreen))
                {
                    isCover = true;
                    break;
                }
            }
        }
        if (isCover)
        {
            targetAlpha = alphaOnCover;
        }
        else
        {
            targetAlpha = 1;
        }
    }
}
