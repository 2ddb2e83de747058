/*
 * Displays one beat in the checker strip: Setting stores index, width, x position and color, and
 * Start applies them to the rect, label and image. Setting has to run before Start, which it does
 * when called right after Instantiate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBeatEnt : MonoBehaviour
{
    [HideInInspector] public Color color;
    [HideInInspector] public int index;
    float width;
    [HideInInspector] public float distance;
    public RectTransform rectTransform;
    [SerializeField] public Text text;
    [SerializeField] public Image image;

    public void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        // Red entries sit 5 above the strip's middle and the rest 5 below, so neighbouring beats
        // do not overlap.
        if (color == Color.red)
        {
            rectTransform.anchoredPosition = new Vector2(distance, 5);
        }
        else
        {
            rectTransform.anchoredPosition = new Vector2(distance, -5);
        }

        rectTransform.sizeDelta = new Vector2(width, 10);

        text.text = index.ToString();

        image.color = color;
    }
    public void Setting(int index,float width,float distance,Color color)
    {
        this.distance = distance;
        this.color = color;
        this.index = index;
        this.width = width; 
    }
}
