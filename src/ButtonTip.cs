/*
 * Shows which key or controller button performs an in-game action, switching between plain text
 * for a controller and a keyboard key sprite. OnEnable records the element's original anchored
 * position, scale and size the first time, and every later call to Set builds on those stored
 * values. Set reads the key string for the current controller type, then shows text, places the
 * element and picks a sprite according to the per-instance flags. Init and Refresh are the outside
 * entry points that call Set with the default key.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButtonTip : MonoBehaviour {
    public string setMatchTag;//設定控制器的配對tag
    public BtnKey defaultBtnKey;

    public Image image;
    public TextMeshProUGUI textMesh;

    bool preControllerState;
    [Header("不要顯示鍵盤按鈕底圖")]
    public bool isNoKeyboardIcon;
    public Vector2 deviceAdjustPos = Vector2.zero;
    private Vector2 originAdjustPos;
    public float deviceScale = 1f;
    private float originScale;
    public RectTransform rectTransform;
    private Vector2 originKeySize;

    [Header("搖桿啟用額外調整")]
    public bool isAdjustForGamePad;
    [Header("鍵盤啟用額外調整")]
    public bool isAdjustForKeyboard;
    [Header("不要自動設定圖像大小")]
    public bool isCustomImage;//會自動會強制設定大小

    /// <summary>
    /// Makes the original layout be recorded on the first enable only, so a later device offset or
    /// scale is always applied to the untouched values and never stacks on itself.
    /// </summary>
    bool isOnce=true;//單次重置位置
    private void OnEnable()
    {
        if (rectTransform == null) {
            rectTransform = gameObject.GetComponent<RectTransform>();
        }
        if (isOnce) {
            //敘述原圖像大小
            originKeySize = rectTransform.sizeDelta;
            originAdjustPos = rectTransform.anchoredPosition;
            originScale = rectTransform.localScale.x;
            isOnce = false;
        }
        //使用MatchTag刷新表示
        if (!string.IsNullOrEmpty(setMatchTag) && MyGame.m != null && MyGame.m.isResDataBaseDone && MyControll.m != null && MyControll.m.isInitDone) {
            Debug.Log(setMatchTag + ":執行更新");
            Set(defaultBtnKey);
        }
       
    }
    public void Init(){
        // The enum's zero value counts as "no key assigned", so nothing is drawn.
        if (defaultBtnKey != 0)
            Set(defaultBtnKey);
    }

    public void Update(){
        // Only records the latest controller flag; it does not call Set itself.
        if (preControllerState != GameKeyWord.isCurrentControll) {
            preControllerState = GameKeyWord.isCurrentControll;
        }
    }

    public void Refresh() {
        if (defaultBtnKey != 0)
            Set(defaultBtnKey);
    }
    public void Set(BtnKey btnKey){
        // The same button resolves to a different key string per controller type, so the string
        // must be fetched again on every call.
        string key = MyControll.m.GetKeyCodeMatch(btnKey, GameKeyWord.currnetControllerType);
        // Controller mode shows the raw key string as text and always hides the sprite.
        if (GameKeyWord.isCurrentControll){
            image.enabled=false;
            textMesh.enabled = true;
            textMesh.text = key;
            if (isAdjustForGamePad) {
                // The offset is added to the stored original, e.g. origin (10,0) plus
                // deviceAdjustPos (0,5) gives (10,5), and that result is the same on every call.
                rectTransform.anchoredPosition = originAdjustPos + deviceAdjustPos;
                rectTransform.localScale = new Vector3(deviceScale, deviceScale, 1f);
            }
            else { 
                rectTransform.anchoredPosition = originAdjustPos;
                rectTransform.localScale = new Vector3(originScale, originScale, 1f);
            }
        }
        else{
            textMesh.enabled = true;
            // Keyboard mode shows the converted key label; the sprite below is drawn behind it.
            textMesh.text = GameKeyWord.KeyTagCoverted(key,false);

            if (isAdjustForKeyboard) {
                rectTransform.anchoredPosition = originAdjustPos + deviceAdjustPos;
                rectTransform.localScale = new Vector3(deviceScale, deviceScale, 1f);
            }
            else {
                rectTransform.anchoredPosition = originAdjustPos;
                rectTransform.localScale = new Vector3(originScale, originScale, 1f);
            }


            string spriteName = GameKeyWord.ButtonTipCheck(key);
            // Returns before any sprite lookup, so the text stays visible and the base image stays
            // hidden.
            if (isNoKeyboardIcon) {
                image.enabled = false;
                return;
            }
            // A null sprite name leaves the image's enabled state and sprite as they were before
            // this call.
            if (spriteName != null){
                image.enabled = true;
                if (!isCustomImage) {
                    // With isCustomImage set, the sprite assigned in the scene is kept and only
                    // its size is restored.
                    image.sprite = MyGame.m.resDataBase.GetSprite("SpriteButton", spriteName);
                }
                if (GameKeyWord.isCurrentControll)
                    image.SetNativeSize();//啟用圖片原尺寸
                else {
                    if (isCustomImage) {
                        image.rectTransform.sizeDelta = originKeySize;
                    }
                    else { 
                        // A fixed 124x44 key background is used for every generated keyboard
                        // sprite.
                        image.rectTransform.sizeDelta = new Vector2(124, 44);
                    }
                }

                //鍵盤部分額外調整
                if (!isAdjustForKeyboard) {
                    rectTransform.anchoredPosition = originAdjustPos;
                    rectTransform.localScale = new Vector3(originScale,originScale,1f);
                }

            }
        }
    }
}
