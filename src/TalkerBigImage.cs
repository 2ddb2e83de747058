/*
 * Drives one dialogue portrait made of stacked Image layers that share one sprite. Init stores the
 * portrait's slot and gives it private copies of the source materials. Set chooses the sprite,
 * offset, scale and per-layer materials for an effect tag. Show, Hide and Black only change
 * targets. Each frame, Update eases a fade value and a grey tint toward those targets with
 * SmoothDamp and writes them to every layer's _SpriteFade and colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class TalkerBigImage : MonoBehaviour
{

    public Image[] images;

    /// <summary>
    /// Fade progress runs from 0 (hidden) to 1 (shown). Update scales it by each layer's limit, so
    /// at 0.5 a layer limited to 0.75 gets _SpriteFade 0.375.
    /// </summary>
    float targetValue;
    float currentValue;
    float velocity;

    /// <summary>
    /// Grey level applied to all layers as an RGB tint; 0.25 dims the portrait and 1 leaves the
    /// sprite's own colours.
    /// </summary>
    float blackTargetValue;
    float currentBlackValue;
    float blackVelocity;

    /// <summary>
    /// Per-layer ceiling for the fade; indexed by image layer, but sized to the material count in
    /// SetupMaterials.
    /// </summary>
    float[] limitMaxs;
    public Transform imagesAxis;
    public Material[] sourceMats;
    [HideInInspector]
    Material[] materials;
    string npcName;
    int posIndex;

    [HideInInspector]
    public bool hasShow = false;

    float smoothTime = 0.3f;
    public Transform layerAxis;
    public void Init(int index)
    {
        posIndex = index;
        SetupMaterials();
    }

    /// <summary>
    /// True only when this portrait holds the given NPC name but sits at a slot index other than
    /// the one passed in.
    /// </summary>
    public bool CheckDifferentPosExist(int nowInputIndex, string nowInputNpcName)
    {
        if (nowInputIndex != posIndex && nowInputNpcName == npcName) return true;
        return false;
    }
    void LayerClose(int i)
    {
        images[i].enabled = false;
        images[i].material = null;
    }
    public void Set(string npcName, Sprite sprite, Vector2 adjustPos, float adjustScale, string effectTag)
    {

        // A new NPC restarts the fade from 0 and the tint from dim. The same NPC keeps its current
        // values, so the portrait does not fade out and back in.
        bool freshStyle = this.npcName != npcName;
        this.npcName = npcName;
        foreach (var item in images)
        {
            item.sprite = sprite;
            item.SetNativeSize();
        }

        imagesAxis.localPosition = adjustPos;
        imagesAxis.localScale = new Vector3(adjustScale, adjustScale, 1);

        // Each call resets every limit to full before the effect cases lower some of them, so an
        // earlier effect's limits do not carry over.
        for (var i = 0; i < limitMaxs.Length; i++) limitMaxs[i] = 1;

        //first start , set default
        if (freshStyle)
        {
            currentValue = 0;
            currentBlackValue = 0.25f;
        }
        switch (effectTag)
        {
            // A null tag is handled like "normal": only layer 0 shows, using the first material.
            case null:
            case "normal":
                images[0].material = materials[0];
                images[0].enabled = true;
                LayerClose(1);
                LayerClose(2);
                break;
            case "noise":
                images[0].enabled = true;
                images[1].enabled = true;
                images[0].material = materials[1];
                // Layer 1 takes materials[3]; its visibility depends on materials[3].
                images[1].material = materials[3];
                images[1].enabled = materials[3] != null;
                LayerClose(2);
                break;
            case "broken":
                images[0].enabled = true;
                images[1].enabled = true;
                images[0].material = materials[0];
                images[1].material = materials[2];
                LayerClose(2);

                // At full show this layer stays partly transparent, peaking at _SpriteFade 0.75
                // instead of 1.
                limitMaxs[0] = 0.75f;
                limitMaxs[2] = 0.5f;
                break;
            case "noiseEX":
                images[0].enabled = true;
                images[1].enabled = true;
                images[0].material = materials[1];
                images[1].material = materials[0];
                LayerClose(2);
                break;
            case "jump":
                images[0].enabled = true;
                images[1].enabled = true;
                images[2].enabled = true;
                images[0].material = materials[0];
                images[1].material = materials[2];
                images[2].material = materials[4];

                limitMaxs[0] = 0.5f;
                limitMaxs[2] = 0.5f;
                break;
            // Unknown tags change no material or visibility and leave the layers as the previous
            // call set them.
            default:
                
                break;
        }
    }
    // Run by Init, which the manager calls as it creates the portraits, so Set finds the materials in the same frame.
    void SetupMaterials()
    {

        materials = new Material[sourceMats.Length];
        for(var i = 0; i < sourceMats.Length; i++)
        {
            // Each portrait gets its own copies, so setting _SpriteFade here leaves other
            // portraits built from the same source materials unchanged.
            materials[i] = Instantiate(sourceMats[i]);
        }

        foreach (var item in images)
        {
            // Every layer starts on the first material, hidden and with fade 0, until Set enables
            // the layers an effect needs.
            item.material = materials[0];
            item.enabled = false;
        }
        foreach (var item in materials)
        {
            item.SetFloat("_SpriteFade", 0);
        }

        limitMaxs = new float[materials.Length];
    }

    // Update is called once per frame
    void Update()
    {
        currentValue = Mathf.SmoothDamp(currentValue, targetValue, ref velocity, smoothTime);

        for(var i = 0; i < images.Length; i++)
        {
            var v = Mathf.Lerp(0, limitMaxs[i], currentValue);
            images[i].material.SetFloat("_SpriteFade", v);
        }


        currentBlackValue = Mathf.SmoothDamp(currentBlackValue, blackTargetValue, ref blackVelocity, smoothTime);

        foreach (var item in images)
        {
            item.color = new Color(currentBlackValue, currentBlackValue, currentBlackValue);
        }
    }

    public void Show()
    {
        targetValue = 1;
        hasShow = true;
        White();
        LayerToTop();
    }

    /// <summary>
    /// The last sibling draws over the others under the same parent, so the portrait just shown
    /// appears in front.
    /// </summary>
    void LayerToTop()
    {
        layerAxis.SetAsLastSibling();
    }
    public void Hide()
    {
        targetValue = 0;
        hasShow = false;
    }

    /// <summary>
    /// Dims the portrait to quarter brightness without hiding it. Hide instead fades the portrait
    /// out and leaves the tint unchanged.
    /// </summary>
    public void Black()
    {
        blackTargetValue = 0.25f;
    }
    void White()
    {
        blackTargetValue = 1;
    }
}
