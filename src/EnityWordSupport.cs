/*
 * On enable, sets the text and a collider scale for MyGame.m.language. Both Chinese variants use
 * the CH values, JP uses its own, and every other language, RUS included, uses EN.
 */
using TMPro;
using UnityEngine;

public class EnityWordSupport : MonoBehaviour
{
    [SerializeField]
    private string word_CH;

    [SerializeField]
    private string word_EN;

    [SerializeField]
    private string word_JP;

    private string currentWord;

    [SerializeField]
    private TextMeshPro textMesh;

    [SerializeField]
    private CapsuleCollider2D capsuleColl;

    [SerializeField]
    private Vector2 coll_CH;

    [SerializeField]
    private Vector2 coll_EN;

    [SerializeField]
    private Vector2 coll_JP;

    [SerializeField]
    private Vector2 coll_RUS;

    private Vector2 currentVector2D;

    private void OnEnable()
    {
        switch (MyGame.m.language)
        {
            case Language.CH:
                currentWord = word_CH;
                currentVector2D = coll_CH;
                break;
            case Language.CH_Simple:
                currentWord = word_CH;
                currentVector2D = coll_CH;
                break;
            // The default label shares the EN branch, so any language without its own case gets
            // the English word and vector.
            default:
            case Language.EN:
            case Language.RUS:
                currentWord = word_EN;
                currentVector2D = coll_EN;
                break;
            case Language.JP:
                currentWord = word_JP;
                currentVector2D = coll_JP;
                break;
        }
        textMesh.text = currentWord;
        if (capsuleColl != null)
        {
            // The vector is applied as the collider transform's local scale rather than its size.
            capsuleColl.transform.localScale = currentVector2D;
        }
    }
}
