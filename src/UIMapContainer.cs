/*
 * Drives a pannable map drawn on a Canvas, with revealable sections. Init must run before the
 * other methods: it indexes the child Images by their numeric names, builds the world-to-map
 * matrix and resets which sections are visible. ShowMap fades the CanvasGroup in and centers the
 * canvas and the cloned player marker on the player's mapped position. While the map is open,
 * Update pans with the arrow keys inside _mapMoveRect and recenters on Enter. Revealed section
 * indices are kept in _activeSectionIndices and saved and loaded through MapSectionJsonObject.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class UIMapContainer : MonoBehaviour
{
    [SerializeField]
    [Tooltip("地圖於世界座標的尺寸")]
    Vector2 _mapSize = new Vector2(900f, 300f);
    [SerializeField]
    [Tooltip("地圖比例尺，為每一公尺對應在地圖上有幾像素？")]
    [InfoBox("如果要調整地圖在畫面上顯示的大小，請修改Canvas的Scale即可")]
    float _mapScale = 5f;

    [SerializeField]
    public string ZoneTag;
    [SerializeField]
    Canvas _canvas;
    [SerializeField]
    [Tooltip("地圖擷取時，中心點的世界座標")]
    Vector2 _mapOrigin;
    /// <summary>
    /// Expressed in unscaled map space and edited through _center and _Size. MoveMap only accepts a
    /// pan whose new centered map point lies inside it.
    /// </summary>
    [SerializeField, HideInInspector]
    Rect _mapMoveRect;

    Dictionary<int, Image> _mapSections = new Dictionary<int, Image>();
    [SerializeField]
    [Tooltip("預設一定開啟的區域，通常是玩家第一次進地圖時的位置")]
    int _defaultActiveSection;
    /// <summary>
    /// Saved indices; SetMapSectionActive adds here even when no Image has that index, and removes
    /// entries on state false.
    /// </summary>
    HashSet<int> _activeSectionIndices = new HashSet<int>();

    bool _mapIsOpen;
    RectTransform _canvasRectTransform;
    CanvasGroup _canvasGroup;
    RectTransform _playerMarker;
    Matrix4x4 _worldToMapMatrix;

    #region 地圖範圍操作區(Odin)
    [ShowInInspector, TitleGroup("地圖移動時可以移動的範圍")]
    [PropertyTooltip("地圖可移動的範圍的中心")]
    Vector2 _center
    {
        get    { return _mapMoveRect.center; }
        set    { _mapMoveRect.center = value; }
    }

    [ShowInInspector, TitleGroup("地圖移動時可以移動的範圍")]
    [PropertyTooltip("地圖可移動的範圍的寬高")]
    Vector2 _Size
    {
        get    { return _mapMoveRect.size; }
        set    { _mapMoveRect.size = value; }
    }
    #endregion

    public void ClonePlayerMarker(RectTransform marker)
    {
        // Parented under the canvas, so the marker's anchoredPosition is in the same map space as
        // the sections. _canvasRectTransform must already be set by Init.
        _playerMarker = Instantiate(marker , _canvasRectTransform);
        _playerMarker.gameObject.SetActive(true);
    }

    public void Init()
    {
        _canvasRectTransform = _canvas.transform as RectTransform;
        _canvasGroup = _canvas.GetComponent<CanvasGroup>();
        Image[] sections = _canvas.GetComponentsInChildren<Image>(true);
        foreach (var section in sections)
        {
            int index = 0;
            // A name that fails to parse yields 0, so two such Images, or two with the same
            // number, make Add throw on the duplicate key.
            int.TryParse(section.name, out index);
            _mapSections.Add(index, section);
        }
        // Maps a world point as (world - origin) * scale. With origin (100,0) and scale 5, world
        // (110,20) gives (50,100).
        _worldToMapMatrix = Matrix4x4.Scale(Vector3.one * _mapScale) * Matrix4x4.Translate(-_mapOrigin);
        // Runs after indexing so every section is hidden and only _defaultActiveSection is
        // revealed.
        ResetMapSectionsActive();
    }

    #region 地圖顯示
    public void ShowMap()
    {
        _canvasGroup.alpha = 1f;
        SetMapCenterAndMarkerToPlayerPosition();
        _mapIsOpen = true;
    }

    public void HideMap()
    {
        _canvasGroup.alpha = 0f;
        _mapIsOpen = false;
    }
    #endregion

    #region 地圖移動區
    Vector2 GetMapSpacePositionFromWorldSpace(Vector3 worldPos)
    {
        // The z component is dropped when the result is converted to Vector2.
        return _worldToMapMatrix.MultiplyPoint(worldPos);
    }

    void ResetMapCenterToPlayerPositionAnimation()
    {
        Vector2 playerMapPos = GetMapSpacePositionFromWorldSpace(MyGame.m.stand.transform.position);
        SetMapCenterToPositionAnimation(playerMapPos, 0.2f);
    }


    void SetMapCenterToPositionAnimation(Vector3 mapSpacePos, float duration = 0.5f)
    {
        Vector2 targetPos = mapSpacePos;
        // Negating the point and multiplying by the canvas scale places that map point at the
        // anchor. Map point (50,100) at scale 2 gives (-100,-200).
        targetPos *= -_canvas.transform.localScale;
        DOTween.To(() => _canvasRectTransform.anchoredPosition, x => _canvasRectTransform.anchoredPosition = x, targetPos, duration);
    }

    void SetMapCenterToTargetPosition(Vector2 mapSpacePos)
    {
        _canvasRectTransform.anchoredPosition = -mapSpacePos * _canvas.transform.localScale;
    }

    public void SetMapCenterAndMarkerToPlayerPosition()
    {
        Vector2 playerMapPos = GetMapSpacePositionFromWorldSpace(MyGame.m.stand.transform.position);
        // Moves only the marker; the canvas is then positioned so that this point is centered.
        _playerMarker.anchoredPosition = playerMapPos;
        SetMapCenterToTargetPosition(playerMapPos);
    }
    #endregion

    #region 啟用區域
    public void SetMapSectionActive(int sectionIndex, bool state)
    {
        Image image = null;
        _mapSections.TryGetValue(sectionIndex, out image);
        if (state)
        {
            _activeSectionIndices.Add(sectionIndex);
        }
        else
        {
            _activeSectionIndices.Remove(sectionIndex);
        }
        // The alpha changes only when an Image has this index, but the saved set is updated either
        // way.
        if (image != null)
        {
            MapActiveEffect(image, state);
        }
    }

    public void ResetMapSectionsActive()
    {
        // The set is replaced and all alphas are cleared, then the default section is re-added, so
        // it is in the set after every reset.
        _activeSectionIndices = new HashSet<int>();
        foreach (var image in _mapSections.Values)
        {
            MapActiveEffect(image, false);
        }
        SetMapSectionActive(_defaultActiveSection, true);
    }

    public void SetMapSectionsActive(List<int> sectionIndices, bool state)
    {
        // Indices without a matching Image are skipped and not recorded; each matched index is
        // added to the saved set.
        foreach (var index in sectionIndices)
        {
            Image image = null;
            _mapSections.TryGetValue(index, out image);
            if (image != null)
            {
                MapActiveEffect(image, state);
                _activeSectionIndices.Add(index);
            }
        }
    }

    #endregion

    void Update()
    {
        if (!_mapIsOpen)
        {
            return;
        }
        if (UIMap.CanMoveMap)
        {
            MoveMap();
        }
        // Recenters the canvas with a 0.2 second tween; the marker is not moved.
        if (MyControll.m.ClickButton(BtnKey.Enter))
        {
            ResetMapCenterToPlayerPositionAnimation();
        }
    }

    void MoveMap()
    {
        Vector2 movingDir = Vector2.zero;
        // Directions are inverted because the canvas moves opposite to the view. Left shifts the
        // canvas right and shows more of the map's left side.
        if (MyControll.m.ArrowKeysIsPress(BtnKey.Left))
        {
            movingDir += Vector2.right;
        }
        if (MyControll.m.ArrowKeysIsPress(BtnKey.Right))
        {
            movingDir += Vector2.left;
        }
        if (MyControll.m.ArrowKeysIsPress(BtnKey.Down))
        {
            movingDir += Vector2.up;
        }
        if (MyControll.m.ArrowKeysIsPress(BtnKey.Up))
        {
            movingDir += Vector2.down;
        }
        // The step is UIMap.MoveSpeed per frame. The candidate position is converted back to map
        // space by negating it and dividing by the scale; (-100,-200) at scale 2 checks (50,100).
        Vector2 tryAnchoredPos = _canvasRectTransform.anchoredPosition + movingDir * UIMap.MoveSpeed;
        if (PositionIsInsideMoveRect(-tryAnchoredPos / (Vector2)_canvas.transform.localScale))
        {
            _canvasRectTransform.anchoredPosition+= movingDir * UIMap.MoveSpeed;
        }
        else
        {
            TryMoveOutsideRectEffect();
        }
    }

    bool PositionIsInsideMoveRect(Vector2 mapSpacePos)
    {
        // Rect.Contains includes the minimum edges and excludes the maximum edges.
        return _mapMoveRect.Contains(mapSpacePos);
    }

     #region 效果區
    /// <summary>
    /// 對區域物件套用啟用時的效果表現
    /// </summary>
    void MapActiveEffect(Image image , bool state)
    {
        Color tmp = image.color;
        // Only alpha changes, so a section keeps its tint while hidden.
        tmp.a = state ? 1f : 0f;
        image.color = tmp;
    }

    void TryMoveOutsideRectEffect()
    {
    }
    #endregion

    #region 存檔讀檔

    public MapSectionJsonObject GetMapSectionJsonObject()
    {
        // Passes the live set, which the constructor copies into a list.
        return new MapSectionJsonObject(ZoneTag , _activeSectionIndices);
    }

    public void ReplaceMapSectionActiveStates(MapSectionJsonObject mapSectionJsonObject)
    {
        // Resetting first means the default section stays revealed and any saved index without an
        // Image is dropped from the set.
        ResetMapSectionsActive();
        SetMapSectionsActive(mapSectionJsonObject.activeSectionIndices , true);
    }
    

    #endregion
}

[System.Serializable]
public class MapSectionJsonObject
{
    public string zoneTag;
    public List<int> activeSectionIndices;

    public MapSectionJsonObject(string zoneTag , HashSet<int> activeSectionIndices)
    {
        this.zoneTag = zoneTag;
        // The copy follows the HashSet's enumeration order, so the saved list order is not
        // guaranteed.
        this.activeSectionIndices = activeSectionIndices.ToList();
    }
}
