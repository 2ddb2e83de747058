/*
 * Animates a block of scrolling error-code text. Every TextMeshPro gets the same random text, and
 * axisLog steps up one line every 0.02 s until all lines have passed. The whole block then jumps
 * to a random spot inside rect and scrolls again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class UIEffectError : MonoBehaviour
{
    public RectTransform rectTransform;
    public RectTransform axisLog;
    public TextMeshProUGUI[] uiTextMeshArray;
    public Rect rect;
    private const float delayTime = 0.02f;
    private const float stayTime = 0.2f;
    private const float sleepTime = 0.2f;
    /// <summary>
    /// Pool that the random picks in Start draw from.
    /// </summary>
    private string[] errorArray = { "0xc004f074", "0x800f0954", "0x803f8001", "0xc00000e", "0x80072f8f", "0xc00000f" };
    private int lineMax = 8;

    private Coroutine coroutine;

    private bool isStop;

    private float baseHeight = -135;
    private float heightCut = 40.2f;
    private void Start()
    {
        // Builds lineMax lines, each with three random codes followed by spaces and ending in a
        // newline.
        string pool = "";
        for (int i = 0; i < lineMax; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                pool += AngleTool.PickStringInArray(errorArray) + " ";
            }
            pool += "\n";
        }
        foreach (TextMeshProUGUI t in uiTextMeshArray)
        {
            t.text = pool;
        }
    }
    private void OnEnable()
    {
        // Re-enabling cancels a pending restart and resets the scroll position; delay and
        // linePoint keep their current values.
        isStop = false;
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        if (axisLog != null)
        {
            axisLog.anchoredPosition = new Vector2(0, baseHeight);
        }
    }
    float delay = 0.1f;
    int linePoint = 0;
    private void Update()
    {
        if (isStop)
        {
            return;
        }
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        else
        {
            delay = delayTime;
            if (axisLog != null)
            {
                axisLog.anchoredPosition = new Vector2(0, baseHeight + heightCut * linePoint);
            }
            linePoint += 1;
            // Stops once linePoint reaches 9, after nine steps through positions 0 to 8.
            if (linePoint > lineMax)
            {
                isStop = true;
                coroutine = StartCoroutine(IDoReborn());
            }
        }
    }
    private IEnumerator IDoReborn()
    {
        // Waits a random time up to stayTime before the jump, then up to sleepTime before
        // scrolling resumes.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, stayTime));
        axisLog.anchoredPosition = new Vector2(0, baseHeight);
        rectTransform.anchoredPosition = AngleTool.GetRandomPosInSide(rect);
        linePoint = 0;
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, sleepTime));
        isStop = false;
    }
}
