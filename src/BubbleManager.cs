/*
 * Shows pooled text bubbles for a registered set of lines and reveals more of them as a percentage
 * rises. Registered stores the lines and a fresh random order of the fixed positions; ShowBubble
 * does nothing until lines are registered. ShowBubble creates bubbles from the number already
 * active up to the target. Create converts keywords and places each bubble at the next shuffled
 * position, and Clear puts all tracked bubbles to sleep.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class BubbleManager : MonoBehaviour
{
    private CommonPool myPool;

    private Vector2[] poslist = new Vector2[]
    {new Vector2(-11.75f,6.5f),
    new Vector2(-8.25f,1.25f),
    new Vector2(-12.25f,-4.5f),
    new Vector2(-4.75f,-7.25f),
    new Vector2(-0.25f,5.25f),
    new Vector2(0f,-1.25f),
    new Vector2(11f,6.75f),
    new Vector2(7.5f,2.25f),
    new Vector2(10.75f,-2.5f),
    new Vector2(8.25f,-6.5f)};

    private List<BubbleElement> bubbleElements = new List<BubbleElement>();

    private int posIndex;
    private Vector2[] shuffledPos;
    private string[] lines;
    private void Start()
    {
        myPool = GetComponent<CommonPool>();
    }
    public void Registered(string[] lines)
    {
        posIndex = 0;

        var shuffleFilter = poslist.OrderBy(item => System.Guid.NewGuid());
        shuffledPos = shuffleFilter.ToArray();

        this.lines = lines;

    }
    public void ShowBubble(float persent)
    {
        if (lines == null || lines.Length == 0) return;
        // Example: 10 lines and persent 0.25 give CeilToInt(10 × 0.35) = 4 bubbles; the added 0.1
        // shows lines slightly ahead of the percentage.
        int num = Mathf.CeilToInt(lines.Length * (persent + 0.1f));
        Debug.Log(string.Format("persent:{0}    num:{1}", persent, num));

        if (num > lines.Length)
        {
            num = lines.Length;
            Debug.LogError("超過註冊的數量");
        }

        for (int i = ActiveNum(); i < num; i++)
        {
            Create(lines[i]);
        }
    }
    public void Create(string line)
    {


        string showWord = GameKeyWord.KeyTagCoverted(line, false);

        var text = myPool.Create().GetComponent<BubbleElement>();
        text.WakeUp(showWord, shuffledPos[posIndex]);
        posIndex++;
        AngleTool.CheckSameAddInList(text, bubbleElements);

    }

    private int ActiveNum()
    {
        int num = 0;
        foreach (var item in bubbleElements)
        {
            if (item.gameObject.activeSelf == true)
            {
                num++;
            }
        }
        return num;
    }


    public void Clear()
    {
        foreach (var item in bubbleElements)
        {
            item.Sleep(); ;
        }
    }
}
