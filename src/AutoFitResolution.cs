using UnityEngine;

/// <summary>
/// Stretches a RectTransform to the full screen size in pixels, and reapplies only when the screen
/// width or height changes.
/// </summary>
public class AutoFitResolution : MonoBehaviour 
{
	RectTransform rectTransform;
	int preWidth 	= 0;
	int preHeight 	= 0;

	void Update()
	{
		// The RectTransform is looked up on first use, so this component must share an object with
		// one.
		if(rectTransform == null)
		{
			rectTransform = GetComponent<RectTransform>();
		}

		if(preWidth != Screen.width || preHeight != Screen.height)
		{
			rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
			preWidth = Screen.width;
			preHeight = Screen.height;
		}
	}
}
