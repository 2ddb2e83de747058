/*
 * Keeps one highlighted entry in an ordered array of option elements and moves it from keyboard or
 * pad input each frame. Update reads MyControll, then changes selectIndex either directly or
 * through FixSelectIndex. OnButton then wraps or clamps the index and redraws every element as
 * selected or unselected. preSelectIndex remembers the last drawn index so OnButton can skip a
 * redraw when nothing moved; callers that need a redraw anyway set it to -1 first. Lock,
 * SoftLockUp and HideOption stop input, and each lock change also makes the next Update skip one
 * frame. Callers react through the public Action fields.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UICommonSelectManager : MonoBehaviour
{
    //觸發確認
    public Action DoOption;
    //觸發確認狀態
    public Action OnPressOption;
    //切換選項
    public Action OnSwitchOption;
    //來回踢尾端
    public Action OnSwitchOverTail;
    //來回踢頭端
    public Action OnSwitchOverHead;
    //滑鼠上超出頭
    public Action OnSwitchOverUp;
    //滑鼠下超出頭
    public Action OnSwitchOverDown;
    //滑鼠左超出頭
    public Action OnSwitchOverLeft;
    //滑鼠右超出頭
    public Action OnSwitchOverRigth;
    //Esc
    public Action OnEsc;
    //選項元素陣列
    [Header("注意:順序影響結果(也可以靠script更新)")]
    public UICustomOptionElement[] currentUICustomOptionElements;
    //目前的Index
    private int selectIndex = 0;
    //鎖定
    private bool isLock = false;
    //: 水平模式 : 使用Horizon(Left/Right)
    [Header("水平選項")]
    [SerializeField]
    private bool isHorizonMode = false;
    //: 十字模式 : 使用Cross(H/V)
    [Header("全方位選項")]
    [SerializeField]
    private bool isCrossMode = false;
    //: 取消全方位選項的循環
    [Header("取消全方位選項的循環")]
    [SerializeField]
    private bool isNoRecircle = false;
    //水平選項的限制值
    [Header("水平最大選項限制")]
    [SerializeField]
    public int horizonLimitNum;
    //取消循環
    [Header("取消循環")]
    [SerializeField]
    private bool isBlockReCycle = false;
    //是向下選
    private bool isSelectToNext = false;
    //是移動的
    [HideInInspector]
    public bool isSelectMove = false;
    //是否顯示選項(用於假GamePad)
    private bool isShowOption = false;
    //延遲控制(Unlock時在check一遍)
    private bool delayControll;

    //確認鎖定
    public bool CheckLock()
    {
        return isLock;
    }
    public bool CheckIsShowOption()
    {
        return isShowOption;
    }
    public void SoftLockUp(bool isHideSelectImage)
    {
        // Locks input without calling UnSelected, so elements keep their selected colors; with
        // isHideSelectImage only each element's selectImg is turned off.
        isLock = true;
        delayControll = true;
        if (isHideSelectImage)
        {
            foreach (var i in currentUICustomOptionElements)
            {
                i.selectImg.enabled = false;
            }
        }
    }

    //強制取消選項
    public void Lock(bool b = true)
    {
        isLock = b;
        // delayControll is set on both lock and unlock, so the first Update after any change
        // returns early and input in that frame is ignored.
        delayControll = true;
        // Unlocking reselects nothing; elements stay unselected until OnButton redraws, which
        // needs preSelectIndex to differ from selectIndex, as SetSelectIndexForce arranges by
        // setting it to -1.
        if (isLock)
        {
            foreach (var i in currentUICustomOptionElements)
            {
                i.UnSelected(true);
            }
        }
    }

    //隱藏選項元件(用於假GamePad)
    public void HideOption()
    {
        isShowOption = false;
        // Lock runs before deactivation, so each element is unselected while it is still active.
        Lock(true);
        foreach (var i in currentUICustomOptionElements)
        {
            i.gameObject.SetActive(false);
        }
    }

    //顯示選項元件(用於假GamePad)
    public void ShowOption()
    {
        isShowOption = true;
        //全部暫先清除
        foreach (var i in currentUICustomOptionElements)
        {
            i.UnSelected(true);
        }
        //解放
        Lock(false);

        foreach (var i in currentUICustomOptionElements)
        {
            i.gameObject.SetActive(true);
        }
        //Index初始化歸0
        preSelectIndex = -1;
        selectIndex = 0;
        OnButton();
        if (OnSwitchOption != null)
        {
            OnSwitchOption();
        }
    }

    //剛體選項陣容
    public void RefreshOptionElements(UICustomOptionElement[] uiCustomOptionElement = null, bool selectDontRest = false)
    {
        // A null argument keeps the current array and only refreshes it.
        if (uiCustomOptionElement != null)
        {
            currentUICustomOptionElements = uiCustomOptionElement;
        }
        foreach (var i in currentUICustomOptionElements)
        {
            i.SelectedLocking(false);
        }

        // With selectDontRest the index is kept unless it falls outside the array; e.g. index 4
        // with a new array of 3 restarts at 0. When the index is kept, preSelectIndex is kept too,
        // so OnButton returns at once without redrawing.
        if (selectDontRest)
        {
            if (selectIndex >= currentUICustomOptionElements.Length)
            {
                //Index初始化歸0
                preSelectIndex = -1;
                selectIndex = 0;
            }
        }
        else
        {
            //Index初始化歸0
            preSelectIndex = -1;
            selectIndex = 0;
        }
        OnButton();
    }

    /// <summary>
    /// Last index OnButton drew; -1 means nothing has been drawn, so any index counts both as a
    /// move and as a move to the next.
    /// </summary>
    private int preSelectIndex = -1;
    void Update()
    {
        // While locked no input is read, including Esc and Enter.
        if (isLock)
        {
            return;
        }
        // Uses up the one-frame delay set by Lock or SoftLockUp.
        if (delayControll)
        {
            delayControll = false;
            return;
        }
        if (MyControll.m.ClickButton(BtnKey.Esc))
        {
            // The Esc sound plays only when a handler is set.
            if (OnEsc != null)
            {
                SoundManager.m.Play("clickOption");
                OnEsc();
            }
        }
        // Cross mode treats the array as rows of horizonLimitNum. Left and Right step by one and
        // leave OnButton to wrap or clamp over the whole array; Up and Down step a full row
        // through FixSelectIndex.
        if (isCrossMode)
        {
            if (MyControll.m.ClickButton(BtnKey.Right))
            {
                SoundManager.m.Play("switchOption");                
                selectIndex++;
                OnButton();
                if (OnSwitchOption != null)
                {
                    OnSwitchOption();
                }
            }
            else if (MyControll.m.ClickButton(BtnKey.Left))
            {
                SoundManager.m.Play("switchOption");
                selectIndex--;
                OnButton();
                if (OnSwitchOption != null)
                {
                    OnSwitchOption();
                }
            }
            else if (MyControll.m.ClickButton(BtnKey.Down))
            {
                SoundManager.m.Play("switchOption");
                // When the row step leaves the array, OnSwitchOverTail fires instead of
                // OnSwitchOption. With isNoRecircle the old index is restored, so OnButton sees no
                // change and redraws nothing.
                bool isResetToTopOfRow = FixSelectIndex(horizonLimitNum);
                OnButton();
                if (isResetToTopOfRow)
                {
                    if (OnSwitchOverTail != null)
                    {
                        OnSwitchOverTail();
                    }
                }
                else
                {
                    if (OnSwitchOption != null)
                    {
                        OnSwitchOption();
                    }
                }
            }
            else if (MyControll.m.ClickButton(BtnKey.Up))
            {
                SoundManager.m.Play("switchOption");
                // Mirrors Down and fires OnSwitchOverHead when the upward row step wraps or is
                // refused.
                bool isResetToBottomOfRow = FixSelectIndex(-horizonLimitNum);
                OnButton();
                if (isResetToBottomOfRow)
                {
                    if (OnSwitchOverHead != null)
                    {
                        OnSwitchOverHead();
                    }
                }
                else
                {
                    if (OnSwitchOption != null)
                    {
                        OnSwitchOption();
                    }
                }
            }
        }
        else
        {
            //指按鈕
            bool isPressing = false;
            //指鍵盤
            int addKeyboard = 0;
            // Only one direction is read per frame: Right and Left set addKeyboard, Up and Down
            // set addController, and the other stays 0.
            int addController = 0;
            //按下前往下一個的
            if (MyControll.m.ClickButton(BtnKey.Right))
            {
                addKeyboard = 1;
                isPressing = true;
            }
            //按下前往上一個的
            else if (MyControll.m.ClickButton(BtnKey.Left))
            {
                addKeyboard = -1;
                isPressing = true;
            }
            else if (MyControll.m.ClickButton(BtnKey.Up))
            {
                addController = -1;
                isPressing = true;
            }
            //按下前往下一個的
            else if (MyControll.m.ClickButton(BtnKey.Down))
            {
                addController = 1;
                isPressing = true;
            }
            if (isPressing)
            {

                bool isResetIndex = false;
                // Only the axis that matches the mode moves the index; the other axis passes 0,
                // which cannot leave the array.
                if (isHorizonMode)
                {
                    isResetIndex = FixSelectIndex(addKeyboard);
                }
                else
                {
                    isResetIndex = FixSelectIndex(addController);
                }

                //SE要先播才執行切換，因為Override可能會做事 ex:菜單上的選項會影響其他面板開關 但音效需預先初始化 如果先切換 音效來不及初始化就沒聲音了
                if ((isHorizonMode && addKeyboard != 0) || (!isHorizonMode && addController != 0))
                {
                    SoundManager.m.Play("switchOption");
                    OnButton();
                    if (OnSwitchOption != null)
                    {
                        OnSwitchOption();
                    }
                }
                // The over callbacks fire in two cases: the moving axis stepped past an end, or
                // the key was on the cross axis, which never moves the index. For example, in
                // vertical mode Right calls OnSwitchOverRigth whenever it is set. Only the first
                // matching branch of this chain runs.
                if (((isResetIndex && addKeyboard == 1) && OnSwitchOverRigth != null) || ((!isHorizonMode && addKeyboard == 1) && OnSwitchOverRigth != null))
                {
                    OnSwitchOverRigth();
                }
                else if (((isResetIndex && addKeyboard == -1) && OnSwitchOverLeft != null) || ((!isHorizonMode && addKeyboard == -1) && OnSwitchOverLeft != null))
                {
                    OnSwitchOverLeft();
                }
                else if (((isResetIndex && addController == 1) && OnSwitchOverDown != null) || ((isHorizonMode && addController == 1) && OnSwitchOverDown != null))
                {
                    OnSwitchOverDown();
                }
                else if (((isResetIndex && addController == -1) && OnSwitchOverUp != null) || ((isHorizonMode && addController == -1) && OnSwitchOverUp != null))
                {
                    OnSwitchOverUp();
                }
            }
        }
        //按下確認
        if (MyControll.m.ClickButton(BtnKey.Enter))
        {
            // The Enter sound plays even when no DoOption handler is set.
            SoundManager.m.Play("clickOption");
            if (DoOption != null)
            {
                DoOption();
            }
        }
        //按下確認狀態
        if (MyControll.m.CheckPress(BtnKey.Enter))
        {
            // CheckPress is tested separately from ClickButton, so OnPressOption can fire in the
            // same frame as DoOption.
            if (OnPressOption != null)
            {
                OnPressOption();
            }
        }

    }
    public void AssignSelectIndex(int i)
    {
        // Unlike SetSelectIndexForce, this keeps preSelectIndex, so assigning the index already
        // drawn skips the redraw while OnSwitchOption still fires; OnButton wraps or clamps an
        // out-of-range value.
        selectIndex = i;
        OnButton();
        if (OnSwitchOption != null)
        {
            OnSwitchOption();
        }
    }
    private bool FixSelectIndex(int tryAddValue)
    {
        // Adds tryAddValue and returns true when the result left the array. Only cross mode
        // repairs the index here; in the other modes the raw value is left for OnButton to wrap or
        // clamp.
        int backUpSelectIndex = selectIndex;
        selectIndex += tryAddValue;
        bool isResetIndex = false;
        if (isCrossMode)
        {
            //不循環模式下
            if (isNoRecircle)
            {
                //向右超出右邊界
                if (selectIndex >= currentUICustomOptionElements.Length)
                {
                    // Without recircling, the step is refused by restoring the old index.
                    selectIndex = backUpSelectIndex;
                    isResetIndex = true;
                }
                //向左超出左邊界
                else if (selectIndex < 0)
                {
                    selectIndex = backUpSelectIndex;
                    isResetIndex = true;
                }
            }
            else
            {
                //循環模式
                //向右超出右邊界
                if (selectIndex >= currentUICustomOptionElements.Length)
                {
                    //強制給予新Index : 直接除法餘數
                    selectIndex = selectIndex % horizonLimitNum;
                    // Going down past the end keeps the column by taking the remainder: with 7
                    // elements in rows of 3, index 5 steps to 8 and wraps to 8 % 3 = 2 in the top
                    // row.
                    isResetIndex = true;
                }
                //向左超出左邊界
                else if (selectIndex < 0)
                {
                    //用現在的列數*單數得出要補幾才到達無條件進位是多少
                    var columnSum = Mathf.CeilToInt(currentUICustomOptionElements.Length / (float)horizonLimitNum);
                    // Going up past the start jumps to the same column in the last row: ceil(7/3)
                    // = 3 rows give 9, so index 0 steps to -3 and lands on 6.
                    var recoverColumnSumValue = columnSum * horizonLimitNum;
                    //將column那數字加回去就是回歸到左邊
                    if ((recoverColumnSumValue + selectIndex) < currentUICustomOptionElements.Length)
                    {
                        selectIndex = recoverColumnSumValue + selectIndex;
                    }
                    //如果column超出了，那就改無條件捨棄為開頭，在加回去才是左邊
                    else
                    {
                        // When the last row is too short for that column, the row above is used:
                        // index 1 steps to -2, 9 - 2 = 7 is past the end, so floor(7/3) * 3 = 6
                        // gives 6 - 2 = 4.
                        var floorColumnSumValue = Mathf.FloorToInt(currentUICustomOptionElements.Length / (float)horizonLimitNum) * horizonLimitNum;
                        selectIndex = floorColumnSumValue + selectIndex;
                    }
                    isResetIndex = true;
                }
            }
        }
        else
        {
            // Outside cross mode the returned flag is the only output.
            if (selectIndex >= currentUICustomOptionElements.Length)
            {
                isResetIndex = true;
            }
            else if (selectIndex < 0)
            {
                isResetIndex = true;
            }
        }
        return isResetIndex;
    }
    private void OnButton()
    {
        // Returning at once when the index equals the last drawn one keeps repeated calls from
        // retriggering Selected or UnSelected.
        if (selectIndex == preSelectIndex)
        {
            return;
        }
        // isBlockReCycle clamps at the ends; otherwise the index wraps to the far end of the whole
        // array, e.g. -1 becomes Length - 1.
        if (isBlockReCycle)
        {
            if (selectIndex >= currentUICustomOptionElements.Length)
            {
                selectIndex = currentUICustomOptionElements.Length - 1;
            }
            else if (selectIndex < 0)
            {
                selectIndex = 0;
            }
        }
        else
        {
            //超出右邊,回到開頭
            if (selectIndex >= currentUICustomOptionElements.Length)
            {
                selectIndex = 0;
            }
            //超出左邊,回到尾巴
            else if (selectIndex < 0)
            {
                selectIndex = currentUICustomOptionElements.Length - 1;
            }
        }
        for (int i = 0; i < currentUICustomOptionElements.Length; i++)
        {
            //選到的要亮
            if (i == selectIndex)
            {
                currentUICustomOptionElements[i].Selected();
            }
            else
            {
                currentUICustomOptionElements[i].UnSelected();
            }
        }

        // The clamp above can bring the index back to the previous one: with isBlockReCycle, 3
        // elements and index 2, Right gives 3, which clamps to 2 and leaves isSelectMove false.
        if (selectIndex == preSelectIndex)
        {
            isSelectMove = false;
        }
        else
        {
            isSelectMove = true;
        }

        // After a reset to -1, any index counts as moving to the next.
        isSelectToNext = selectIndex > preSelectIndex;
        preSelectIndex = selectIndex;
    }
    //取得選項Index = 計算出來的
    public int GetSelectIndex()
    {
        return selectIndex;
    }
    public int GetSelectIndexFilterLimitNum()
    {
        // Column within the row: index 5 in rows of 3 gives 2.
        return selectIndex % horizonLimitNum;
    }
    public int GetSelectIndexRow()
    {
        // Row number: index 5 in rows of 3 gives row 1.
        return selectIndex / horizonLimitNum;
    }
    public bool IsSelectToNext()
    {
        return isSelectToNext;
    }
    //取得列數總和
    public int GetSelectSumRow()
    {
        // Integer division counts only full rows: 7 elements in rows of 3 give 2.
        return currentUICustomOptionElements.Length / horizonLimitNum;
    }
    //取得目前選過的TargetTag
    public string GetSelectButtonTag()
    {
        return currentUICustomOptionElements[selectIndex].buttonTag;
    }
    //取得特定選項
    public UICustomOptionElement GetOption(string tag)
    {

        // Returns the first element whose buttonTag matches, or null.
        foreach (var i in currentUICustomOptionElements)
        {
            if (tag == i.buttonTag)
            {
                return i;
            }
        }
        return null;
    }
    //取得特定選項的Index
    public int GetUICustomOptionElementsSelectIndex(UICustomOptionElement targetElement)
    {
        // Returns -1 when the element is not in the array.
        for (int i = 0; i < currentUICustomOptionElements.Length; i++)
        {
            if (targetElement == currentUICustomOptionElements[i])
            {
                return i;
            }
        }
        return -1;
    }
    //強制設定SelectIndex
    public void SetSelectIndexForce(int i)
    {
        // Resetting preSelectIndex makes OnButton redraw even when the index is unchanged;
        // out-of-range values are clamped here, not wrapped.
        preSelectIndex = -1;
        selectIndex = i;
        if (selectIndex < 0)
        {
            selectIndex = 0;
        }
        if (selectIndex >= currentUICustomOptionElements.Length)
        {
            selectIndex = currentUICustomOptionElements.Length - 1;
        }
        OnButton();
        if (OnSwitchOption != null)
        {
            OnSwitchOption();
        }
    }
    //強制設定SelectIndex By Tag
    public void SetSelectIndexForceByTag(string nameTag)
    {
        // An unknown tag gives null and then -1, which SetSelectIndexForce clamps to 0.
        var target = GetOption(nameTag);
        int index = GetUICustomOptionElementsSelectIndex(target);
        SetSelectIndexForce(index);
    }
    //取得選項數量
    public int GetOptionsCount()
    {
        return currentUICustomOptionElements.Length;
    }
    public UICustomOptionElement GetOptionCurrentElement()
    {
        return currentUICustomOptionElements[selectIndex];
    }
    //根據SortIndex排序
    public void SortOptionsBySortIndex()
    {
        // OrderBy keeps equal sortIndex values in their old order. Moving each element to last
        // sibling in turn makes the scene order match the array, and RefreshOptionElements then
        // restarts at index 0.
        currentUICustomOptionElements = currentUICustomOptionElements.OrderBy(x => x.sortIndex).ToArray();
        foreach (var i in currentUICustomOptionElements)
        {
            i.transform.SetAsLastSibling();
        }
        RefreshOptionElements();
    }
}
