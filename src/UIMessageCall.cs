using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The phone-message page. It holds the message events (EventAssetData with isMessage) that the
/// story adds, lists them as options, and runs the chosen one through
/// StoryEventManager.RefreshCounter. The list is saved by tag names.
/// </summary>
public class UIMessageCall : UIBase
{
    public UICommonSelectManager uiCommonSelectManager;
    [Header("選項的父物件")]
    public Transform layout;
    [Header("選項樣本")]
    public GameObject sample;

    //持有的訊息(依加入順序，存檔也是這個順序)
    private List<EventAssetData> messageEventAssetDatas = new List<EventAssetData>();
    //目前顯示中的訊息，與選項同順序
    private List<EventAssetData> showingEventAssetDatas = new List<EventAssetData>();
    //選項池
    private List<UICustomOptionElement> optionPool = new List<UICustomOptionElement>();
    //上次選擇的Index(通話結束回到這頁時使用)
    private int preSelectIndex;

    /// <summary>
    /// Must run once, after the resource database is ready.
    /// </summary>
    public void InitOnce()
    {
        if (sample != null)
        {
            sample.SetActive(false);
        }
        uiCommonSelectManager.DoOption = DoOption;
        uiCommonSelectManager.Lock(true);
        Close();
    }

    #region 訊息管理
    /// <summary>
    /// Adds a message event once; a repeated tag is ignored. A new message makes the compass beep.
    /// </summary>
    public void AddOption(EventAssetData eventAssetData)
    {
        if (!AddMessage(eventAssetData))
        {
            return;
        }

        if (!eventAssetData.isLastMessage)
        {
            MyGame.m.uiMapCompass.ReadyToTipSound();
        }
        RefreshIfOpen();
    }

    private bool AddMessage(EventAssetData eventAssetData)
    {
        if (eventAssetData == null)
        {
            Debug.LogError("UIMessageCall.AddOption: 沒有這個事件");
            return false;
        }
        if (!eventAssetData.isMessage)
        {
            Debug.LogError(eventAssetData.tagEventName + " 不是通訊事件(isMessage)");
        }
        if (IndexOfMessage(eventAssetData.tagEventName) != -1)
        {
            return false;
        }
        messageEventAssetDatas.Add(eventAssetData);
        return true;
    }

    public void RemoveOption(EventAssetData eventAssetData)
    {
        if (eventAssetData == null)
        {
            return;
        }
        int index = IndexOfMessage(eventAssetData.tagEventName);
        if (index == -1)
        {
            return;
        }
        messageEventAssetDatas.RemoveAt(index);
        RefreshIfOpen();
    }

    /// <summary>
    /// 移除該角色分類的所有訊息
    /// </summary>
    public void RemoveMessageByClass(MessageClass messageClass)
    {
        messageEventAssetDatas.RemoveAll(x => x.messageClass == messageClass);
        RefreshIfOpen();
    }

    public void ClearAllMessage()
    {
        messageEventAssetDatas.Clear();
        preSelectIndex = 0;
        RefreshIfOpen();
    }

    /// <summary>
    /// The class with exactly this name; any other text, numbers included, gives None.
    /// </summary>
    public MessageClass GetMessageClass(string className)
    {
        if (!string.IsNullOrEmpty(className) && Enum.IsDefined(typeof(MessageClass), className))
        {
            return (MessageClass)Enum.Parse(typeof(MessageClass), className);
        }
        return MessageClass.None;
    }

    /// <summary>
    /// A message is new until its event has run once through the message path, which sets the
    /// counter's hasMessageCall. Fallback messages (isLastMessage) never count as new.
    /// </summary>
    public bool IsHasNewMessage()
    {
        foreach (var eventAssetData in messageEventAssetDatas)
        {
            if (IsNewMessage(eventAssetData))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsNewMessage(EventAssetData eventAssetData)
    {
        if (eventAssetData.isLastMessage)
        {
            return false;
        }
        var counter = MyGame.m.storyEventManager.GetEventTriggerCounter(eventAssetData.tagEventName);
        return counter == null || !counter.hasMessageCall;
    }

    private int IndexOfMessage(string tagEventName)
    {
        for (int i = 0; i < messageEventAssetDatas.Count; i++)
        {
            if (messageEventAssetDatas[i].tagEventName == tagEventName)
            {
                return i;
            }
        }
        return -1;
    }
    #endregion

    #region 存檔
    public List<string> GetEventAssetTagNames()
    {
        List<string> tagNames = new List<string>();
        foreach (var eventAssetData in messageEventAssetDatas)
        {
            tagNames.Add(eventAssetData.tagEventName);
        }
        return tagNames;
    }

    /// <summary>
    /// Replaces the list with the saved tags, in order. Tags without event data are logged and
    /// skipped, and nothing beeps.
    /// </summary>
    public void Load(List<string> tagNames)
    {
        messageEventAssetDatas.Clear();
        preSelectIndex = 0;
        if (tagNames != null)
        {
            foreach (var tagName in tagNames)
            {
                AddMessage(MyGame.m.resDataBase.GetEventAssetData(tagName));
            }
        }
        RefreshIfOpen();
    }
    #endregion

    #region 頁面
    public override void Open()
    {
        preSelectIndex = 0;
        OpenPage();
    }

    /// <summary>
    /// Reopens the page on the message chosen last, as when a message talk ends.
    /// </summary>
    public void BackPrePageOpen()
    {
        OpenPage();
    }

    private void OpenPage()
    {
        base.Open();
        RefreshOptions();

        MyGame.m.uiCommonFrameBg.SetTabletText("uiCommonOption_MessageCall");
        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiSelectOption_Confirmed", BtnKey.Enter);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionSwitchOptions", BtnKey.Up, BtnKey.Down);
    }

    public override void Close()
    {
        uiCommonSelectManager.Lock(true);
        base.Close();
    }

    private void RefreshIfOpen()
    {
        if (isOpen)
        {
            RefreshOptions();
        }
    }

    /// <summary>
    /// Lists the messages in the order they came. A fallback message (isLastMessage) is listed only
    /// when its class has no other message.
    /// </summary>
    private void RefreshOptions()
    {
        showingEventAssetDatas.Clear();
        foreach (var eventAssetData in messageEventAssetDatas)
        {
            if (eventAssetData.isLastMessage && HasOtherMessageOfClass(eventAssetData.messageClass))
            {
                continue;
            }
            showingEventAssetDatas.Add(eventAssetData);
        }

        // 選項不夠就從樣本複製
        while (optionPool.Count < showingEventAssetDatas.Count)
        {
            UICustomOptionElement element = Instantiate(sample, layout).GetComponent<UICustomOptionElement>();
            element.SetAnimator("Highlighted", "Normal");
            optionPool.Add(element);
        }

        List<UICustomOptionElement> activeElements = new List<UICustomOptionElement>();
        for (int i = 0; i < optionPool.Count; i++)
        {
            if (i < showingEventAssetDatas.Count)
            {
                var eventAssetData = showingEventAssetDatas[i];
                optionPool[i].Show();
                optionPool[i].SetText(GameKeyWord.KeyTagCoverted(eventAssetData.displayName, false));
                optionPool[i].buttonTag = eventAssetData.tagEventName;
                // 新訊息標記
                if (optionPool[i].customObject != null)
                {
                    optionPool[i].customObject.SetActive(IsNewMessage(eventAssetData));
                }
                activeElements.Add(optionPool[i]);
            }
            else
            {
                optionPool[i].Hide();
            }
        }

        uiCommonSelectManager.RefreshOptionElements(activeElements.ToArray());
        if (activeElements.Count == 0)
        {
            // Nothing to choose; Esc still closes the menu.
            uiCommonSelectManager.Lock(true);
            return;
        }
        uiCommonSelectManager.Lock(false);
        uiCommonSelectManager.SetSelectIndexForce(preSelectIndex);
    }

    private bool HasOtherMessageOfClass(MessageClass messageClass)
    {
        foreach (var eventAssetData in messageEventAssetDatas)
        {
            if (!eventAssetData.isLastMessage && eventAssetData.messageClass == messageClass)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Closes the menu so the talk can run, then fires the message's event by its tag. When the
    /// talk ends, StandStory reopens this page through BackPrePageOpen.
    /// </summary>
    private void DoOption()
    {
        int index = uiCommonSelectManager.GetSelectIndex();
        if (index < 0 || index >= showingEventAssetDatas.Count)
        {
            return;
        }
        preSelectIndex = index;
        EventAssetData eventAssetData = showingEventAssetDatas[index];

        Close();
        // The select manager already played the click sound.
        MyGame.m.uiInGameMenu.CloseNoSoundOnce();
        MyGame.m.uiInGameMenu.Close();

        MyGame.m.storyEventManager.RefreshCounter(new string[] { eventAssetData.tagEventName });
    }
    #endregion
}
