/*
 * In-game map screen holding one UIMapContainer per zone, keyed by the container's GameObject
 * name. InitOnce must run before the other calls: it initialises each container, gives it a copy
 * of the player marker, fills the lookup, hides the template marker and closes the screen. Open
 * sets up the frame and button tips, then shows the current zone's map. ShowMap hides every
 * container, shows the requested one, plays the opening animation and sets the static CanMoveMap
 * flag. Save and load exchange section visibility as MapSectionJsonObject lists.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class UIMap : UIBase
{
   [SerializeField]
    UIMapContainer[] _mapContainers;

    [SerializeField]
    RectTransform _playerMarker;

    #region Map View 設定
    /// <summary>
    /// Static, so shared by all instances. It is set true only when ShowMap finds a container, and
    /// cleared by Close.
    /// </summary>
    [ShowInInspector]
    public static bool CanMoveMap { private set; get; }

    [SerializeField]
    [BoxGroup("Map View", order: 0)]
    [Tooltip("地圖在畫面顯示的大小")]
    Vector2 _mapViewSize = new Vector2(960, 540);

    [ShowInInspector]
    public static float MoveSpeed = 10;

    [SerializeField]
    [BoxGroup("Map View", order: 0)]
    float _openMapAnimationDuration = 2f;

    [SerializeField]
    [BoxGroup("Map View", order: 0)]
    RectTransform _mapView;
    #endregion

    Dictionary<string, UIMapContainer> _maps = new Dictionary<string, UIMapContainer>();

    public override void Start()
    {

    }

    public void InitOnce()
    {
        //記錄各地圖的物件
        foreach (var mapContainer in _mapContainers)
        {
            mapContainer.Init();
            mapContainer.ClonePlayerMarker(_playerMarker);
            // Dictionary.Add throws on a duplicate key, so every container needs a unique name.
            _maps.Add(mapContainer.name, mapContainer);
        }
        _playerMarker.gameObject.SetActive(false);

        // Closing also clears CanMoveMap.
        Close();
    }

    public override void Open()
    {
        base.Open();
        MyGame.m.uiCommonFrameBg.SetTabletText("uiInGameMenu_Map");
        MyGame.m.uiCommonFrameBg.ActiveDrakBg();
        MyGame.m.uiButtonActionTipBar.Open();
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiExitNote", BtnKey.Esc);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiResetMap", BtnKey.Enter);
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionBarKeyUp", BtnKey.Up, BtnKey.Down, new string[] { " ", "uiActionBarKeyDown" });
        MyGame.m.uiButtonActionTipBar.ActiveActionOptionTip("uiActionBarKeyLeft", BtnKey.Left, BtnKey.Right, new string[] { " ", "uiActionBarKeyRight" });
        //顯示這個區域的地圖
        ShowMap(MyGame.m.mapZone.ZoneName);
    }

    public override void Close()
    {
        base.Close();
        CanMoveMap = false;
    }

    /// <summary>
    /// 由外部傳入區域名稱來顯示該地圖
    /// </summary>
    public void ShowMap(string zoneName)
    {
        foreach (var usingMapContainer in _maps.Values)
        {
            // Every container is hidden first, so at most one map is visible afterwards.
            usingMapContainer.HideMap();
        }
        var targetMapContainer = GetMapContainer(zoneName);
        // For an unknown zone, every map stays hidden, no animation plays and CanMoveMap keeps its
        // previous value.
        if (targetMapContainer != null)
        {
            targetMapContainer.ShowMap();

            OpenMapAnimation();
            CanMoveMap = true;
        }
    }

    /// <summary>
    /// 檢查這個場景地圖是否可查看
    /// </summary>
    public bool CheckMapAvailable()
    {
        // Uses the same zone-name key as Open, so a true result means Open will find a map to
        // show.
        return _maps.ContainsKey(MyGame.m.mapZone.ZoneName);
    }

    /// <summary>
    /// 由外部傳入區域名稱與地圖區域，來讓某地圖區域可被顯示
    /// </summary>
    public void SetMapSectionActive(string zoneName, int sectionIndex)
    {
        var targetMapContainer = GetMapContainer(zoneName);
        if (targetMapContainer != null)
        {
            targetMapContainer.SetMapSectionActive(sectionIndex, true);
        }
    }

    /// <summary>
    /// 取得某個場景的地圖容器
    /// </summary>
    UIMapContainer GetMapContainer(string zoneName)
    {
        UIMapContainer result = null;
        // TryGetValue leaves result null when the zone is absent, and callers check for that. A
        // null zone name throws.
        _maps.TryGetValue(zoneName, out result);
        return result;
    }

    #region Save & Load
    /// <summary>
    /// 讀取後修改每一張地圖的圖片顯示
    /// </summary>
    public void ReplaceMapSectionActiveState(List<MapSectionJsonObject> mapSectionJsonObjects)
    {
        foreach (var container in _maps.Values)
        {
            // Every container is reset first, so zones missing from the loaded list end up in
            // their reset state.
            container.ResetMapSectionsActive();
        }

        foreach (var mapSectionJsonObject in mapSectionJsonObjects)
        {
            // Entries whose zoneTag matches no container are skipped.
            var targetMapContainer = GetMapContainer(mapSectionJsonObject.zoneTag);
            if (targetMapContainer != null)
            {
                targetMapContainer.ReplaceMapSectionActiveStates(mapSectionJsonObject);
            }
        }
    }
    #endregion

    /// <summary>
    /// 地圖打開動畫
    /// </summary>
    void OpenMapAnimation()
    {
        DOTween.Init();
        // Height collapses to zero, then tweens to the full _mapViewSize over
        // _openMapAnimationDuration while the width stays fixed.
        _mapView.sizeDelta = new Vector2(_mapViewSize.x, 0);
        _mapView.DOSizeDelta(_mapViewSize, _openMapAnimationDuration);
    }

    public List<MapSectionJsonObject> GetGetMapSectionJsonObjects()
    {
        List<MapSectionJsonObject> result = new List<MapSectionJsonObject>();
        // Iterates the serialized array, so the result has one entry per container in inspector
        // order.
        foreach (var mapContainer in _mapContainers)
        {
            result.Add(mapContainer.GetMapSectionJsonObject());
        }

        return result;
    }
}
