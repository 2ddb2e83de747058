/*
 * Shows one pooled floating number. Set places, styles and activates it and starts a countdown of
 * lifeTime seconds; Update calls Sleep when the countdown runs out, which frees the element for
 * reuse by UIDamageNumber.
 */
using TMPro;
using UnityEngine;

public class UIDamageNumberElement : MonoBehaviour
{
    public RectTransform rectTransform;
    public TextMeshProUGUI textMesh;
    public Animator anim;
    private float lifeTime = 10;
    public CommonJumpMotion jumpMotion;
    private void Update()
    {
        // lifeTimeCount starts at 0, so nothing counts down until Set runs.
        if (lifeTimeCount > 0)
        {
            lifeTimeCount -= Time.deltaTime;
            if (lifeTimeCount <= 0)
            {
                Sleep();
            }
        }
    }
    private float lifeTimeCount;
    public void Set(Vector2 pos, string numberText, Color color, int fontSize, bool isHorizonMove)
    {
        rectTransform.anchoredPosition = pos;

        textMesh.text = numberText;
        textMesh.color = color;
        textMesh.fontSize = fontSize;

        lifeTimeCount = lifeTime;
        anim.enabled = true;
        gameObject.SetActive(true);
        // The motion starts from the position just set.
        jumpMotion.Init(rectTransform.anchoredPosition, isHorizonMove);
    }
    public void Sleep()
    {
        anim.enabled = false;
        this.gameObject.SetActive(false);
    }
}
