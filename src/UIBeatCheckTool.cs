/*
 * Draws a scrolling strip of beat markers for the current level and tints a center line as
 * playback passes each one. ShowBeatUI reads the level's beat text, skips its first line, and
 * makes one UIBeatEnt per later line. Each entry's width is the time gap since the previous beat,
 * and its position is the running total of those widths, both in seconds times scaleValue. Update
 * then slides the group left by music time times the same scale, so entries cross a fixed point in
 * step with the music.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIBeatCheckTool : MonoBehaviour
{
    [SerializeField,Header("Beat的群組")] GameObject group;
    [SerializeField,Header("中線")] Image centerLine;
    [SerializeField,Header("樣本")] UIBeatEnt uiBeatEntSample;

    List<UIBeatEnt> uiBeatEntsList = new List<UIBeatEnt>();

    /// <summary>
    /// Time in seconds of the previous beat line; each new entry's width is measured from it.
    /// </summary>
    float preTime;
    /// <summary>
    /// Running total of entry widths, used as the x position of the next entry.
    /// </summary>
    float widthSum;
    RectTransform rectTransform;
    bool isPlay;
    float trackRunTime;
    /// <summary>
    /// 1-based index of the next entry whose start the playback has not yet passed.
    /// </summary>
    int pointerIndex;
    /// <summary>
    /// Pixels per second, shared by entry widths and the scroll offset so the two stay aligned.
    /// </summary>
    const float scaleValue = 100F;
    void Start()
    {
        rectTransform = group.GetComponent<RectTransform>();
        // The line stays hidden until ShowBeatUI has built entries.
        centerLine.enabled = false;
    }

    void Update()
    {
        // Uses the music time read on the previous frame, so a zero time restarts the pointer at
        // entry 1.
        if(trackRunTime == 0)
        {
            pointerIndex = 1;
        }

        trackRunTime = MyGame.m.musicBattlePlayer.GetMusicTime();
        rectTransform.anchoredPosition = new Vector2(-trackRunTime * scaleValue, 0);


        // An entry fires once playback passes its start and it is the next expected index; since
        // entries are in index order, several can fire in one frame.
        foreach (var item in uiBeatEntsList)
        {
            if(trackRunTime * scaleValue > item.distance && pointerIndex == item.index)
            {
                centerLine.color = item.color;
                pointerIndex++;
            }
        }
    }
    public void Clear()
    {
        for (int i = 0; i < uiBeatEntsList.Count; i++)
        {
            Destroy(uiBeatEntsList[i].gameObject);
        }
        uiBeatEntsList.Clear();
    }

    public void ShowBeatUI()
    {
        LevelAssetData levelAssetData = MyGame.m.resDataBase.GetLevelAssetDataByIndex(MyGame.m.currentLevelIndex);
        centerLine.enabled = true;

        StringReader reader = new StringReader(levelAssetData.beatTextAsset.text);
        int i = 0;
        int currentLine = 0;
        // Lines before this count are skipped, so the first line of the beat text is never parsed.
        int useLine = 1;

        while (true) {
            string line = reader.ReadLine();
            if (line == null) break;

            if (currentLine < useLine)
            {
                currentLine += 1;
            }
            else
            {
                // Each beat line is split on ':' and its second field is parsed as the beat time
                // in seconds.
                string[] str = line.Split(':');
                UIBeatEnt uI = Instantiate(uiBeatEntSample, group.transform);
                Color color = Color.blue;
                // Colors alternate by entry, blue for even i and red for odd.
                if (i % 2 == 1)
                {
                    color = Color.red;
                }
                // Example with beats at 0.5 and 1.2: the first entry is 50 wide at x 0, the second
                // 70 wide at x 50.
                float gapWidth = (float.Parse(str[1]) - preTime) * scaleValue;
                // Indices passed to entries are 1-based to match pointerIndex.
                uI.Setting(i + 1,gapWidth, widthSum, color);

                widthSum += gapWidth;
                preTime = float.Parse(str[1]);

                uiBeatEntsList.Add(uI);
                Debug.Log(uI);
                i += 1;
            }

        }

    }
}
