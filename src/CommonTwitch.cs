/*
 * Jitters a UI element or a transform around its starting position. Every frequency seconds it
 * jumps to a random point near the origin, and it returns there on disable. rectTransform is used
 * when assigned, otherwise controlTransform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公共抖動
/// </summary>
public class CommonTwitch : MonoBehaviour
{
	public RectTransform rectTransform;
	public Transform controlTransform;
	Vector2 originPos;

	float twitchX;
	float twitchY;

	public float frequency;

	public float power;

	float count;

	void Start()
	{
		if (rectTransform != null)
		{
			originPos = rectTransform.anchoredPosition;
		}
		else
		{
			originPos = controlTransform.localPosition;
		}
	}
	// Update is called once per frame
	void Update()
	{
		if (!gameObject.activeSelf)
		{
			twitchX = 0f;
			twitchY = 0f;
			count = 0f;
			return;
		}

		count += Time.deltaTime;
		if (count > frequency)
		{
			// Each axis is drawn within ±power of the origin, not of the last position. With
			// origin (10, 0) and power 2, x lands between 8 and 12.
			twitchX = Random.Range(originPos.x - power, originPos.x + power);
			twitchY = Random.Range(originPos.y - power, originPos.y + power);
			count = 0f;

			if (rectTransform != null)
			{
				rectTransform.anchoredPosition = new Vector2(twitchX, twitchY);

			}
			else
			{
				controlTransform.localPosition = new Vector2(twitchX, twitchY);

			}
		}
	}

	private void OnDisable()
	{
		if (rectTransform != null)
		{
			rectTransform.anchoredPosition = originPos;

		}
		else
		{
			controlTransform.localPosition = originPos;
		}
		count = 0f;
	}
}
