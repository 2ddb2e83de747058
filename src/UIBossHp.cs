/*
 * Builds the boss HP bar as one groove per phase, with checkpoint markers placed along it.
 * VirtualShow turns the level's per-phase fractions into HP ranges and passes them to Init, which
 * rebuilds the grooves and shows the panel. RefreshChechPoint then places markers once, and
 * RefreshFocusCheckPoint and Performerce highlight the marker nearest the boss's current process.
 * Clear destroys grooves and markers, resets the one-shot and bobbing flags, restores the panel
 * position and hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBossHp : UIBase
{
    [SerializeField] GameObject hpGrooveSimple;
    [SerializeField] GameObject checkPointSimple;

    /// <summary>
    /// Marker rects, kept in step with checkPointList: both get one entry for each marker created.
    /// </summary>
    List<RectTransform> continuePointsList = new List<RectTransform>();
    [SerializeField] Transform group;
    [SerializeField] Transform pointsGroup;
    List<UIHpGroove> hpGrooveList = new List<UIHpGroove>();
    List<UICheckPoint> checkPointList = new List<UICheckPoint>();
    /// <summary>
    /// Set after markers are placed so RefreshChechPoint runs only once until Clear resets it.
    /// </summary>
    bool isCheckPointsPutDown;
    RectTransform mainRectTransform;
    /// <summary>
    /// Anchored position from Awake, restored by Clear after Performerce moves the panel.
    /// </summary>
    Vector2 originPos;
    public RectTransform programTitleAxis;
    public TMPro.TextMeshProUGUI programTitleTextMesh;


    #region virtual Values
    public List<float> v_processDatas = new List<float>();
    public List<BossHpStackData> v_bossHpStackDatas = new List<BossHpStackData>();
    #endregion
    /// <summary>
    /// Example: fractions [0.3, 0.7] and hpMax 1000 give cumulative [0.3, 1.0], so phase 0 covers
    /// 0–300 HP with proportion 0.3 and phase 1 covers 300–1000 with proportion 0.7.
    /// </summary>
    public void VirtualShow(LevelAssetData levelData)
    {
        v_processDatas.Clear();
        float pressDataSum = 0;
        for (int i = 0; i < levelData.processDatas.Length; i++)
        {
            pressDataSum += levelData.processDatas[i];
            v_processDatas.Add(pressDataSum);
        }

        //计算物理值
        v_bossHpStackDatas.Clear();
        int num = v_processDatas.Count;
        for (int i = 0; i < num; i++)
        {
            float min = 0;
            float max = 0;
            float proportionInFullHp = 0;
            if (i == 0)
            {
                min = 0;
                max = v_processDatas[i];
                proportionInFullHp = max - min;
            }
            else
            {
                min = v_processDatas[i - 1];
                max = v_processDatas[i];
                proportionInFullHp = max - min;
            }
            // Bounds are scaled to HP only after the proportion is taken, so proportion stays a
            // fraction of full HP.
            max = max * levelData.hpMax;
            min = min * levelData.hpMax;
            v_bossHpStackDatas.Add(new BossHpStackData(min, max, proportionInFullHp));
        }
        Init(v_bossHpStackDatas);
        MyGame.m.uiBossHp.Refresh(levelData.hpMax);
    }

    public void Refresh(float currentHp)
    {
        foreach (var item in hpGrooveList)
        {
            item.Refresh(currentHp);
        }
    }

    public void RefreshColor(float currentHp)
    {
        foreach (var item in hpGrooveList)
        {
            item.RefreshColor(currentHp);
        }
    }

    public void Awake()
    {
        mainRectTransform = GetComponent<RectTransform>();
        originPos = mainRectTransform.anchoredPosition;
    }
    public void Init(List<BossHpStackData> bossHpStackDatas)
    {
        // Clear removes old grooves and markers and hides the panel, so Init can be called again
        // for a new level.
        Clear();
        //New grooves same as the num of bossHpSTackData
        for (int i = 0; i < bossHpStackDatas.Count; i++)
        {
            UIHpGroove uiHpGroove = Instantiate(hpGrooveSimple, group).GetComponent<UIHpGroove>();
            uiHpGroove.SetValue(bossHpStackDatas[i].minHp, bossHpStackDatas[i].maxHp);
            hpGrooveList.Add(uiHpGroove);
            int num = bossHpStackDatas.Count;
            // Width is proportion times phase count times 100, so equal phases are each 100 wide;
            // with two phases, 0.3 gives 60 and 0.7 gives 140.
            float grooveWidth = bossHpStackDatas[i].proportionInFullHp * num * 100f;

            // Phases so small they would be narrower than 55 are widened to 55.
            if (grooveWidth < 55f)
            {
                grooveWidth = 55f;
            }
            uiHpGroove.ReSize(grooveWidth);
        }
        uiCoverAlpha.Open();
        Show();
    }


    public void InitProgramName(string programName)
    {
        programTitleTextMesh.text = MyGame.m.resDataBase.GetLanguageAssetData("langOther",programName);
    }

    private void FixedUpdate()
    {
        PointScaleEffect();
    }

    float pointScaleValue;
    bool isPointScale;
    int performacePointIndex;
    [SerializeField] UICoverAlpha uiCoverAlpha;

    /// <summary>
    /// Runs from FixedUpdate, so Time.deltaTime here is the fixed step.
    /// </summary>
    public void PointScaleEffect()
    {
        if (!isPointScale)
        {
            return;
        }

        if (continuePointsList.Count <= 0)
        {
            return;
        }
        pointScaleValue += Time.deltaTime * 3f;
        // PingPong over the value rising 3 per second moves the focused marker's y between 30 and
        // 40, a full up-and-down cycle every two thirds of a second.
        continuePointsList[performacePointIndex].anchoredPosition = new Vector2(continuePointsList[performacePointIndex].anchoredPosition.x, Mathf.Lerp(30f, 40f,Mathf.PingPong(pointScaleValue,1)));

        if (pointScaleValue >= float.PositiveInfinity)//防止数值一直增长，导致溢出
        {
            pointScaleValue = 0f;
        }
    }
    public void Performerce()
    {
        uiCoverAlpha.Close();
        isPointScale = true;
        // The focused marker is the nearest phase index plus one.
        performacePointIndex = MyGame.m.toolLoadMusicLevel.GetNearPhaseWithCurrentBossIndex(MyGame.m.toolLoadMusicLevel.currentBossMain.currentProcess,false) + 1;
        Debug.Log("最接近的點是....:"+ performacePointIndex);

        // Every marker except the focused one is faded to a quarter alpha.
        for (int i = 0; i < continuePointsList.Count; i++)
        {
            if (performacePointIndex != i)
            {
                continuePointsList[i].GetComponent<CanvasGroup>().alpha = 0.25f;
            }
        }
        mainRectTransform.anchoredPosition = new Vector2(0f, 100f);
    }

    public void RefreshFocusCheckPoint()
    {
        // Here the offset is two, one more than in Performerce.
        performacePointIndex = MyGame.m.toolLoadMusicLevel.GetNearPhaseWithCurrentBossIndex(MyGame.m.toolLoadMusicLevel.currentBossMain.currentProcess,false) + 2;
        for (int i = 0; i < continuePointsList.Count; i++)
        {
            // Markers before the focus take the pass color, the focus shows its label, later ones
            // stay plain white.
            if (i == performacePointIndex)
            {
                checkPointList[i].textMesh.enabled = true;
                checkPointList[i].image.color = Color.white;
            }
            else if (i < performacePointIndex)
            {
                checkPointList[i].textMesh.enabled = false;
                checkPointList[i].image.color = GameCommonColor.checkPointPassColor;
            }
            else
            {
                checkPointList[i].textMesh.enabled = false;
                checkPointList[i].image.color = Color.white;
            }
        }
    }


    public void RefreshChechPoint(List<int> continuePoints)
    {
        if (isCheckPointsPutDown == true)
        {
            return;
        }


        RectTransform checkPointsGroupRect = group.GetComponent<RectTransform>();
        // When any points are given, an extra first marker is added, placed at x 3 by the
        // expression below.
        if (continuePoints.Count > 0)
        {
            UICheckPoint u = Instantiate(checkPointSimple, pointsGroup).GetComponent<UICheckPoint>();
            RectTransform pos = u.rectTransform;
            continuePointsList.Add(pos);
            checkPointList.Add(u);

            float distance =  0f;
            distance = checkPointsGroupRect.sizeDelta.x - checkPointsGroupRect.sizeDelta.x + 3f;
            pos.anchoredPosition = new Vector2(distance, 0f);
        }
        for (int i = 0; i < continuePoints.Count; i++)
        {
            int index = continuePoints[i];
            UICheckPoint u = Instantiate(checkPointSimple, pointsGroup).GetComponent<UICheckPoint>();
            RectTransform pos = u.rectTransform;
            continuePointsList.Add(pos);
            checkPointList.Add(u);

            // The point index counts grooves from the end; an index above the groove count clamps
            // to the first groove, e.g. with 4 grooves index 1 picks groove 3 and index 6 picks
            // groove 0.
            int limit = hpGrooveList.Count - index;
            if (limit < 0)
            {
                limit = 0;
            }
            float distance = hpGrooveList[limit].GetComponent<RectTransform>().anchoredPosition.x - checkPointsGroupRect.sizeDelta.x + 3f;
            pos.anchoredPosition = new Vector2(distance, 0f);
        }
        RefreshFocusCheckPoint();
        isCheckPointsPutDown = true;
    }
    public void Clear()
    {
        for (int i = 0; i < hpGrooveList.Count; i++)
        {
            Destroy(hpGrooveList[i].gameObject);
        }
        hpGrooveList.Clear();

        for (int i = 0; i < continuePointsList.Count; i++)
        {
            Destroy(continuePointsList[i].gameObject);
        }
        continuePointsList.Clear();

        // checkPointList is only emptied; its markers' objects are destroyed through
        // continuePointsList above.
        checkPointList.Clear();
        isCheckPointsPutDown = false;
        isPointScale = false;
        mainRectTransform.anchoredPosition = originPos;
        Hide();
    }
}
