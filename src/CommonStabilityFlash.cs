/*
 * Pulses the opacity of whichever of an Image, a SpriteRenderer and a CanvasGroup are assigned,
 * between baseAlpha and 1. Start records which targets exist and hides them at alpha 0. Update
 * advances a phase value and feeds it through Mathf.PingPong. OnDisable leaves every assigned
 * target fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// 公共穩定閃爍
/// </summary>
public class CommonStabilityFlash : MonoBehaviour
{
	public Image image;
	public SpriteRenderer spriteRenderer;
	public CanvasGroup canvasGroup;
	private float alpha;
	public float frequency;
	private float value;
	public float baseAlpha;
	private bool isSprite;
	private bool isImage;
	private bool isCanvasGroup;
	private float pinponMax;
	// Start is called before the first frame update
	void Start()
	{
		if (image != null)
		{
			isImage = true;
			image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
		}

		if (canvasGroup != null)
		{
			isCanvasGroup = true;
			canvasGroup.alpha = 0f;
		}
		
		if (spriteRenderer != null)
		{
			isSprite = true;
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0f);
		}

		// The oscillation span: with baseAlpha 0.3 it is 0.7, so the shown alpha runs from 0.3 to
		// 1.0.
		pinponMax = 1f - baseAlpha;
	}

	// Update is called once per frame
	void Update()
	{
		if (!gameObject.activeSelf || (isImage && !image.enabled) )
		{
			value = 0f;
			alpha = 0f;
			return;
		}
				
		value += Time.deltaTime * frequency;
		// PingPong climbs from 0 to pinponMax and back. With a span of 0.7 and frequency 2, one
		// rise and fall takes 0.7 seconds.
		alpha = Mathf.PingPong(value, pinponMax);
		

		if (isSprite)
		{
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, baseAlpha+alpha);

		}

		if (isImage)
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, baseAlpha + alpha);
		}

		if (isCanvasGroup)
		{
			canvasGroup.alpha = baseAlpha + alpha;
		}

		if (value > 1000f)
		{
			value = 0f;
		}


	}

	/// <summary>
	/// Restores alpha 1 rather than 0, so a disabled flasher leaves its targets visible in their
	/// plain color.
	/// </summary>
	private void OnDisable()
	{
		if (image != null)
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
		}

		if (canvasGroup != null)
		{
			canvasGroup.alpha = 1f;
		}

		if (spriteRenderer != null)
		{
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
		}
	}
}
