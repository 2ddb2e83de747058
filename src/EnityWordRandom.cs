/*
 * On enable, shows word_CH or word_EN at random, each with its own line spacing.
 */
using TMPro;
using UnityEngine;

public class EnityWordRandom : MonoBehaviour
{
    [SerializeField]
    private string word_CH;

    [SerializeField]
    private string word_EN;

    [SerializeField]
    private string word_JP;

    [SerializeField]
    private float space_EN;

    [SerializeField]
    private float space_CH;

    private float currentSpace;

    private string currentWord;

    [SerializeField]
    private TextMeshPro textMesh;

    private void OnEnable()
    {
        // The integer Random.Range excludes its upper bound, so it returns 0 or 1 with equal
        // chance.
        switch (Random.Range(0, 2))
        {
            case 0:
                currentWord = word_CH;
                currentSpace = space_CH;
                break;
            case 1:
                currentWord = word_EN;
                currentSpace = space_EN;
                break;
        }
        textMesh.lineSpacing = currentSpace;
        textMesh.text = currentWord;
    }
}
