/*
 * Keeps a UI element over a world-space target: each LateUpdate projects the target's position to
 * the screen and scales it by canvasScaleValue. It can also copy the target's z rotation and
 * rescale the label by camera distance and angle. A value can be shown as a bar width, as an image
 * fill mapped between min and max fill, or as a row of pooled icons. SetTarget picks what to
 * follow and cancels any pending delayed release, while DelayReleaseTarget clears the target half
 * a second later. Triggers, text, sprites and offsets are set from outside.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//view 3d to 2d
public class UIValueBar : UIBase
{
    /// <summary>
    /// Holds the last ratio given to UpdateValue. The fill path clamps it to 0..1 through
    /// Mathf.Lerp, but the bar width path uses it unclamped.
    /// </summary>
    private float value;

    /// <summary>
    /// Holds the full bar width set through Set. UpdateValue multiplies it by the ratio.
    /// </summary>
    private float barValueBar;
    private bool isBusy = false;
    [SerializeField] private RectTransform barRect;
    [SerializeField] private RectTransform axis;

    [SerializeField] private Image image = null;
    [SerializeField] private Image imageSub = null;
    private Transform followMatchTraget;
    [SerializeField] private bool isMatchRotate = false;

    /// <summary>
    /// Sets the fill range: value 0 maps to minFillValue and 1 to maxFillValue. For example, min
    /// 0.2, max 0.8 and value 0.5 give a fill of 0.5.
    /// </summary>
    [SerializeField, ShowIf("image", true)] private float minFillValue;
    [SerializeField, ShowIf("image", true)] private float maxFillValue = 1f;

    [SerializeField] private TextMeshProUGUI textMesh;
    [SerializeField] private bool isTextDifferentPos = false;//用來差異化文字的位置
    [SerializeField, ShowIf("isTextDifferentPos", true)] private Vector2 textHorizonLocalPosLeft = new Vector2();
    [SerializeField, ShowIf("isTextDifferentPos", true)] private Vector2 textHorizonLocalPosRight = new Vector2();
    [SerializeField, ShowIf("isTextDifferentPos", true)] private Vector2 textVerticalLocalPos = new Vector2();

    [Header("用物件取代數字表示")]
    [SerializeField] private bool isUseImageReplaceNumber;
    [SerializeField, ShowIf("isUseImageReplaceNumber", true)] private GameObject sample;
    [SerializeField, ShowIf("isUseImageReplaceNumber", true)] private Transform group;
    private List<GameObject> visualizeObectList = new List<GameObject>();

    [SerializeField] private Animator anim;
    /// <summary>
    /// Holds a world-space offset added to the target position before projection. It is only
    /// replaced when the two-argument SetTarget actually changes the target.
    /// </summary>
    private Vector2 adjustAxis;
    /// <summary>
    /// Holds a canvas-space offset added after projection and scaling.
    /// </summary>
    private Vector2 imageAdjustPos;
    public Transform imageAdjustAxis;
    /// <summary>
    /// 當邏輯在90度的評價上，文字也會受影響，而在實際遊玩結果卻不理想時，可以用這個bool設定true，來把文字調大
    /// </summary>
    public bool adjustTextMeshOffsetSizeIn3DView = false;
    /// <summary>
    /// Sets the font size bounds for the distance-based text scaling. The equal defaults (28, 28)
    /// keep the size fixed.
    /// </summary>
    [MinMaxSlider(0, 64, true), SerializeField] Vector2Int textSizeRange = new Vector2Int(28, 28);
    private RectTransform textMeshRect;
    /// <summary>
    /// Holds the text position captured in Start. LateUpdate scales this saved value rather than
    /// the live one, so the scaling does not build up across frames.
    /// </summary>
    private Vector2 textMeshOffset;
    private float textMeshOffsetRatio;

    private bool isCancelStartFunction;
    /// <summary>
    /// The text rect and offset are cached even when the base start is cancelled, because
    /// LateUpdate reads them either way. CancelStartFunction only matters if it runs before Start.
    /// </summary>
    public override void Start()
    {
        if (textMesh != null)
        {
            textMeshRect = textMesh.transform as RectTransform;
            textMeshOffset = textMeshRect.anchoredPosition;
        }
        if (isCancelStartFunction)
        {
            return;
        }
        base.Start();
    }

    public void CancelStartFunction()
    {
        isCancelStartFunction = true;
    }

    /// <summary>
    /// Passing the same transform again returns false and leaves a pending delayed release running.
    /// A different target, null included, cancels it.
    /// </summary>
    public bool SetTarget(Transform transform)
    {
        if (followMatchTraget == transform)
        {
            return false;
        }
        CancelInvoke("InvokeDelayReleaseTarget");
        this.followMatchTraget = transform;
        return true;
    }

    /// <summary>
    /// The offset is applied only when the target changes, so a repeat call with the same transform
    /// but a new offset keeps the old offset.
    /// </summary>
    public void SetTarget(Transform transform,Vector2 adjustNpcNameTagAxis)
    {
        if(SetTarget(transform))
        {
            adjustAxis = adjustNpcNameTagAxis;
        }
    }

    public Transform GetTarget()
    {
        return followMatchTraget;
    }

    private void LateUpdate()
    {
        if (axis != null && followMatchTraget != null)
        {
            //是否做UITextMesh視角調整
            if (textMesh != null && adjustTextMeshOffsetSizeIn3DView)
            {
                //所測得當作最遠距離的負Z值
                float furthestNegativevZValue = 0.03f;
                //如果 followMatchTraget.position是在相機的前(>-20)，那Z為正，如果在相機的後，(>20)那Z為負
                float zValue = MyGame.m.mainCamera.transform.InverseTransformPoint(followMatchTraget.position).z;
                //zValue = 和 先前相機的最遠距離比較
                //大於1視作同倍率的 值變大，小於1視作為同倍率的值變小
                float firstDistanceRatio = 1 - (zValue * furthestNegativevZValue);

                //獲取角度，由遠方來看，從面對角色變為背面，角度應該由0, 90, 0開始，直到0, 180, 0 
                //由上往下看 =  0，由下往上看 = 180， backObserveRatio = 角度開始變化(也就是開始逼近-+90度)
                float backObserveRatio = (100 - Mathf.Abs(MyGame.m.cameraFollow.GetCurrentAngle())) * 0.01f;

                //1 = 取回最原始的倍率
                float finalRatio = Mathf.Lerp(firstDistanceRatio, 1f, backObserveRatio);

                //影像縮小是為了 :距離越遠，影像縮小
                textMeshRect.anchoredPosition = textMeshOffset * finalRatio;

                //影像加大是為了 : 但如果因為角度的變化使得遠端影像大，可能使文字大小會在可接受的大小以內
                //所以在此調整文字變化，避免其變化過劇
                textMesh.fontSize = Mathf.Lerp(textSizeRange.x, textSizeRange.y, finalRatio + 0.6f);

            }


            // WorldToScreenPoint gives pixel x and y with depth in z. The whole vector, z
            // included, is scaled by canvasScaleValue into anchoredPosition3D.
            axis.anchoredPosition3D = MyGame.m.mainCamera.WorldToScreenPoint(followMatchTraget.position + new Vector3(adjustAxis.x, adjustAxis.y)) * MyGame.m.canvasScaleValue;
            axis.anchoredPosition3D += (Vector3)imageAdjustPos;

            if (isMatchRotate)
            {
                axis.transform.rotation = Quaternion.Euler(0, 0, followMatchTraget.localEulerAngles.z);//axis不能給localEulerAngles.z
                if (textMesh != null)
                {
                    //把角度補償給文字的角度
                    textMesh.rectTransform.transform.rotation = Quaternion.Euler(0, 0, -axis.transform.rotation.z);//textmesh不能給rectTransform.localEulerAngles.z

                    // The text angle is tested against 180 and then 0 through AngleTool with a
                    // range of 45. The first match picks the left or right position, and the
                    // vertical position is the fallback.
                    if (isTextDifferentPos)
                    {
                        float textMeshAngle = textMesh.rectTransform.transform.localEulerAngles.z;
                        //如果文字是水平的，就靠左(因為函數會檢查正負角度值)
                        if (AngleTool.CheckAngleInRange(180, textMeshAngle, 45))
                        {
                            textMesh.rectTransform.anchoredPosition = textHorizonLocalPosLeft;
                            return;
                        }

                        //如果文字是水平的，就靠右(因為函數會檢查正負角度值)
                        if (AngleTool.CheckAngleInRange(0, textMeshAngle, 45))
                        {
                            textMesh.rectTransform.anchoredPosition = textHorizonLocalPosRight;
                            return;
                        }

                        textMesh.rectTransform.anchoredPosition = textVerticalLocalPos;

                    }

                }

            }
        }
    }


    public void TriggerAnim(string triggerTag)
    {
        if (anim == null)
        {
            return;
        }
        //因為offTrigger會立刻跑，但因為先做動畫後回復，所以開啟動畫速度會大於關閉動畫，避免這種不合要求操作
        if (triggerTag == "t_Off" && AngleTool.CheckCurrentAnimName(anim, "Off") == true)
        {
            // A t_Off request is dropped while the Animator is already in an Off clip, so repeated
            // hides do not leave a pending trigger.
            return;
        }

        anim.SetTrigger(triggerTag);
    }

    public void ReleaseBusy()
    {
        isBusy = false;
    }

    /// <summary>
    /// Restarts a 0.5 s timer on each call, so only the last of several quick calls releases the
    /// target. A SetTarget to a new transform in that window cancels it.
    /// </summary>
    public void DelayReleaseTarget()
    {
        CancelInvoke("InvokeDelayReleaseTarget");
        Invoke("InvokeDelayReleaseTarget", 0.5f);
    }
    /// <summary>
    /// This is called by name through Invoke and CancelInvoke, so the string uses must match its
    /// name.
    /// </summary>
    private void InvokeDelayReleaseTarget()
    {
        SetTarget(null);
    }

    public void Set(float barValueBar)
    {
        this.barValueBar = barValueBar;
    }

    /// <summary>
    /// Only grows the pool: it instantiates sample under group until the list holds max items and
    /// never removes any. For example, 3 existing and max 5 adds 2, while max 2 adds none. The
    /// error log does not stop execution.
    /// </summary>
    public void VisualizeInit(int max)
    {
        if (isUseImageReplaceNumber == false)
        {
            Debug.LogError("這個物件沒有用到視覺化，卻使用這個視覺化專屬的fuction");
        }

        int num = max - visualizeObectList.Count;
        if (num >= 0)
        {
            for (int i = 0; i < num; i++)
            {
                visualizeObectList.Add(Instantiate(sample, group));
            }
        }

    }

    /// <summary>
    /// Shows the first num pooled objects and hides the rest. A num above the pool size shows all
    /// of them, and 0 or less hides all.
    /// </summary>
    public void RefreshVisualize(int num)
    {
        if (isUseImageReplaceNumber == false)
        {
            Debug.LogError("這個物件沒有用到視覺化，卻使用這個視覺化專屬的fuction");
        }

        for (int i = 0; i < visualizeObectList.Count; i++)
        {
            if (i < num)
            {
                visualizeObectList[i].SetActive(true);
            }
            else
            {
                visualizeObectList[i].SetActive(false);
            }
        }
    }

    public void SetColor(Color c)
    {
        image.color = c;
    }

    /// <summary>
    /// barRect takes priority: when it is assigned, the image fill is left alone. For example,
    /// barValueBar 200 and value 0.25 give a width of 50.
    /// </summary>
    public void UpdateValue(float value)
    {
        this.value = value;
        if (barRect != null)
        {
            barRect.sizeDelta = new Vector2(barValueBar * this.value, barRect.sizeDelta.y);
        }
        else if (image != null)
        {
            image.fillAmount = Mathf.Lerp(minFillValue, maxFillValue, value);
        }
    }

    public void SetText(string content)
    {
        textMesh.enabled = true;
        textMesh.text = content;
    }

    public void HideText()
    {
        textMesh.enabled = false;
    }

    /// <summary>
    /// Take reuses the Check icon, and ActiveTeleplot and Interact share one icon. Any other type
    /// keeps the current sprite.
    /// </summary>
    public void SetImageByTriggerType(StoryObjectTriggerType triggerType)
    {
        switch (triggerType)
        {
            case StoryObjectTriggerType.Talk:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Talk");
                break;
            case StoryObjectTriggerType.Combat:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Combat");
                break;
            case StoryObjectTriggerType.Check:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Check");
                break;
            case StoryObjectTriggerType.Save:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Save");
                break;
            case StoryObjectTriggerType.Take:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Check");
                break;
            case StoryObjectTriggerType.ActiveTeleplot:
            case StoryObjectTriggerType.Interact:
                image.sprite = MyGame.m.resDataBase.GetSprite("SpriteInteractIcon", "InteractIcon_Interact");
                break;
            default:
                break;
        }
    }

    public void SwitchImage(bool b)
    {
        image.enabled = b;
    }

    public void SwitchImageSub(bool b)
    {
        imageSub.enabled = b;
    }

    /// <summary>
    /// Moves the imageAdjustAxis transform itself. SetImageAdjustPos instead offsets the whole
    /// followed axis every LateUpdate.
    /// </summary>
    public void SetImagePos(Vector2 pos)
    {
        imageAdjustAxis.localPosition = pos;
    }

    public void SetImageAdjustPos(Vector2 pos)
    {
        imageAdjustPos = pos;
    }

}
