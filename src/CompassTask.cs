/*
 * Wraps one instantiated compass element. The constructor stores the text and displays it, and
 * SetProcess can add a progress count to it. An integer phase goes 0 at start, 1 after SetFound
 * and 2 after SetAchieve. GetCurrentPhase returns it so the owning list can count achieved tasks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class CompassTask
{
    public GameObject bindObject;
    public UIMapCompassElement uiMapCompassElement;

    /// <summary>
    /// Phase only rises through SetFound. SetAchieve sets 2 directly, whatever the current value
    /// is.
    /// </summary>
    private int currentPhase = 0;
    private int process;
    private int processMax;
    private string content;
    public CompassTask(UIMapCompassElement input , string content)
    {
        uiMapCompassElement = input;
        bindObject = uiMapCompassElement.gameObject;
        this.content=content;
        uiMapCompassElement.textMesh.text = content;
    }


    /// <summary>
    /// 尚未解鎖
    /// </summary>
    public void SetFound()
    {
        if (currentPhase < 1)
        {
            currentPhase = 1;
            RefreshBgColor();
        }
    }

    /// <summary>
    /// 已解鎖
    /// </summary>
    public void SetAchieve(bool isFirst)
    {
        Debug.Log($"{uiMapCompassElement.name} 被執行了");
        currentPhase =2;
    }

    /// <summary>
    /// With max 0 only the stored content is shown. Otherwise, for example, content "Find key" with
    /// (2, 3) shows "Find key (2/3)". Neither argument is kept.
    /// </summary>
    public void SetProcess(int process , int max)
    {
        if (max == 0)
        {
            uiMapCompassElement.textMesh.text = $"{this.content}";
        }
        else
        {
            uiMapCompassElement.textMesh.text = $"{this.content} ({process}/{max})";
        }
    }

    public void TriggerAnim(string animTag)
    {
        uiMapCompassElement.animator.SetTrigger(animTag);
    }

    public void RefreshBgColor()
    {
        switch (currentPhase)
        {
            case 0:
                break;

            case 1:
                break;

            case 2:
                break;

            default:
                break;
        }
    }

    public void Hide()
    {
        bindObject.SetActive(false);
    }

    public void Show()
    {
        bindObject.SetActive(true);
    }

    public int GetCurrentPhase()
    {
        return currentPhase;
    }

}
