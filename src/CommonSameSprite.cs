/*
 * Each frame copies refSprite's sprite into selfSprite whenever they differ, so this renderer
 * keeps mirroring another one that changes its sprite at runtime.
 */
using InControl;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

//為了複用底部隨時更換的nextKey按鈕
public class CommonSameSprite : MonoBehaviour
{
    public SpriteRenderer selfSprite;
    public SpriteRenderer refSprite;


    void Update()
    {
        if (selfSprite.sprite != refSprite.sprite)
        {
            selfSprite.sprite = refSprite.sprite;
        }

    }
}
