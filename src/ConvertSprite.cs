/*
 * Inspector-button tools. One replaces each listed SpriteRenderer with a UI Image carrying the
 * same sprite, and the other creates a new GameObject with an Image for each listed sprite.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

public class ConvertSprite : MonoBehaviour
{

    public SpriteRenderer[] SpriteObjs;
    public Sprite[] Sprites;

    [Button]
    void ConvertToImage()
    {
        foreach (var item in SpriteObjs)
        {
          var image = item.gameObject.AddComponent<Image>();
            // The sprite must be copied before the next line destroys the renderer immediately.
            image.sprite = item.sprite;
            DestroyImmediate(item);
        }

    }


    [Button]
    void CreateImage()
    {
        foreach (var item in Sprites)
        {
            // New objects are named after their sprite and created without a parent.
            var newOBj = new GameObject(item.name, typeof(Image));
            var image = newOBj.GetComponent<Image>();
            image.sprite = item;
        }

    }

}
