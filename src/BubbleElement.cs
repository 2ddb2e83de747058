/*
 * Pooled bubble: WakeUp activates it and sets its text and local position; Sleep deactivates it.
 */
using UnityEngine;
using TMPro;
public class BubbleElement : MonoBehaviour
{
    public TextMeshPro textMeshPro;
    public void Sleep()
    {
        gameObject.SetActive(false);
    }
    public void WakeUp(string line, Vector2  pos)
    {
        gameObject.SetActive(true);

        textMeshPro.text = line;
        transform.localPosition = pos;
    }
}
