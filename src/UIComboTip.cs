/*
 * Shows short floating tips at world positions, reusing inactive UIComboTipElement children before
 * making new ones. Both create methods convert the world point to screen space, scale it by the
 * canvas factor, and hand it to an element. Elements deactivate themselves after their lifetime or
 * through HideAllTip, which makes them available to Pool again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIComboTip : MonoBehaviour
{
    public UIComboTipElement sample;
    List<UIComboTipElement> uiComboTipElementsPool = new List<UIComboTipElement>();
    public void CreateTip(Vector2 worldPos, int feverLevel,float feverProcess)
    {
        // Screen coordinates are multiplied by canvasScaleValue so they match the canvas's
        // anchored positions.
        Vector3 pos = Camera.main.WorldToScreenPoint(worldPos) * MyGame.m.canvasScaleValue;
        UIComboTipElement g = Pool();
        if (g != null)
        {
            g.Set(pos, feverLevel,feverProcess);
        }
        else
        {
            g = Instantiate(sample, transform);
            g.Set(pos, feverLevel, feverProcess);
            // New elements join the pool, so it grows only when every existing tip is active.
            uiComboTipElementsPool.Add(g);
        }
    }
    public void CreateTipCustom(Vector2 worldPos,string content,Color color = default ,Color textColor = default)
    {
        // default(Color) is transparent black, so passing that color explicitly also falls back to
        // the defaults.
        if(color == default)
        {
            color = GameCommonColor.tipDashColor;
        }
        if(textColor == default)
        {
            textColor = Color.white;
        }
        Vector3 pos = Camera.main.WorldToScreenPoint(worldPos) * MyGame.m.canvasScaleValue;
        UIComboTipElement g = Pool();
        if (g != null)
        {
            g.Set(pos, content, color,textColor);
        }
        else
        {
            g = Instantiate(sample, transform);
            g.Set(pos, content, color,textColor);
            uiComboTipElementsPool.Add(g);
        }
    }
    public void HideAllTip()
    {
        foreach (var item in uiComboTipElementsPool)
        {
            item.Sleep();
        }
    }
    /// <summary>
    /// Returns the first inactive element, or null when all are in use.
    /// </summary>
    UIComboTipElement Pool()
    {
        foreach (var item in uiComboTipElementsPool)
        {
            if (!item.gameObject.activeSelf)
            {
                return item;
            }
        }
        return null;
    }
}
