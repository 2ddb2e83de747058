/*
 * On enable, picks the sprite and a capsule collider size for MyGame.m.language. Simplified
 * Chinese shares the CH assets. A language with no case leaves the sprite unchanged and reuses the
 * last collider size, which starts at zero.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class EnitySwitchSpriteByLangue : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private Sprite sprite_CH;

    [SerializeField]
    private Sprite sprite_EN;

    [SerializeField]
    private Sprite sprite_JP;

    [SerializeField]
    private Sprite sprite_RUS;

    [SerializeField]
    private Sprite sprite_KR;

    [Header("是否不同語言碰撞會不同")]
    public bool isCollDifferent;

    /// <summary>
    /// Odin shows these collider fields in the Inspector only while isCollDifferent is set.
    /// </summary>
    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private CapsuleCollider2D capsuleColl;

    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private Vector2 coll_CH;

    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private Vector2 coll_EN;

    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private Vector2 coll_JP;

    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private Vector2 coll_RUS;

    [ShowIf("isCollDifferent", false)]
    [SerializeField]
    private Vector2 coll_KR;

    private Vector2 currentVector2D;

    private void OnEnable()
    {
        switch (MyGame.m.language)
        {
            case Language.KR:
                spriteRenderer.sprite = sprite_KR;
                currentVector2D = coll_KR;
                break;
            case Language.CH:
                spriteRenderer.sprite = sprite_CH;
                currentVector2D = coll_CH;
                break;
            case Language.CH_Simple:
                spriteRenderer.sprite = sprite_CH;
                currentVector2D = coll_CH;
                break;
            case Language.EN:
                spriteRenderer.sprite = sprite_EN;
                currentVector2D = coll_EN;
                break;
            case Language.JP:
                spriteRenderer.sprite = sprite_JP;
                currentVector2D = coll_JP;
                break;
            case Language.RUS:
                spriteRenderer.sprite = sprite_RUS;
                currentVector2D = coll_RUS;
                break;
        }
        // The capsule size changes only when per-language collision is enabled and a collider is
        // assigned.
        if (isCollDifferent && (capsuleColl != null))
        {
            capsuleColl.size = currentVector2D;
        }
    }
}
