using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Dialogue backlog: keeps every spoken line as "speaker: content" and shows them all on Open. A
/// separator line closes each conversation.
/// </summary>
public class UIMessageLog : UIBase
{
    [Header("紀錄內容")]
    public TextMeshProUGUI contentTextMesh;
    [Header("卷軸(可不指定)")]
    public UICommonScrollBar scrollBar;
    [Header("一段對話結束的分隔線")]
    public string enddingLine = "----------";

    //所有紀錄
    private List<string> lines = new List<string>();

    /// <summary>
    /// 紀錄一句對話
    /// </summary>
    public void AddLine(string speaker, string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        // A line without a speaker, such as narration, is kept as the content alone.
        if (string.IsNullOrEmpty(speaker))
        {
            AddRecord(content);
        }
        else
        {
            AddRecord(speaker + "：" + content);
        }
    }

    /// <summary>
    /// 對話結束的分隔線
    /// </summary>
    public void AddEnddingLine()
    {
        // StoryEvent calls this on every advance past the last line, so the separator is added
        // only once after a conversation, and never before any line.
        if (lines.Count == 0 || lines[lines.Count - 1] == enddingLine)
        {
            return;
        }
        AddRecord(enddingLine);
    }

    private void AddRecord(string record)
    {
        lines.Add(record);
        // 開著時直接更新
        if (isOpen)
        {
            RefreshContent();
        }
    }

    private void RefreshContent()
    {
        if (contentTextMesh != null)
        {
            contentTextMesh.text = string.Join("\n", lines);
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshContent();
        if (scrollBar != null)
        {
            scrollBar.Open();
        }

        MyGame.m.uiCommonFrameBg.SetTabletText("uiCommonOption_Book");
        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionBarKeyUp", BtnKey.Up, BtnKey.Down, new string[] { " ", "uiActionBarKeyDown" });
    }

    private void Update()
    {
        if (!isOpen || scrollBar == null)
        {
            return;
        }
        // 按住上下捲動
        if (MyControll.m.CheckPress(BtnKey.Up))
        {
            scrollBar.BarUpDelta();
        }
        else if (MyControll.m.CheckPress(BtnKey.Down))
        {
            scrollBar.BarDownDelta();
        }
    }
}
