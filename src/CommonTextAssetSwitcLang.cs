/*
 * Each time the object is enabled, loads the text asset that matches the current game language,
 * converts its keyword tags and writes the result to a TextMeshPro or TextMeshProUGUI component.
 */
using UnityEngine;
using TMPro;

public class CommonTextAssetSwitcLang : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI textUIMeshPro;
	[SerializeField] private TextMeshPro textMeshPro;
	[SerializeField] private TextAsset textAssetCH;
	[SerializeField] private TextAsset textAssetCH_Sample;
	[SerializeField] private TextAsset textAssetJP;
	[SerializeField] private TextAsset textAssetEN;
	[SerializeField] private TextAsset textAssetRUS;
	[SerializeField] private TextAsset textAssetKR;

	private void OnEnable()
	{
		string finalText = string.Empty;
		// The language is read only at enable time, so a later change shows only after the object
		// is disabled and enabled again.
		switch (MyGame.m.language)
		{
			case Language.CH:
				finalText = textAssetCH.text;
				break;
			case Language.CH_Simple:
				finalText = textAssetCH_Sample.text;
				break;
			case Language.JP:
				finalText = textAssetJP.text;
				break;
			case Language.RUS:
				finalText = textAssetRUS.text;
				break;
			case Language.KR:
				finalText = textAssetKR.text;
				break;
			case Language.EN:
				finalText = textAssetEN.text;
				break;
		}
		// When both are assigned, the world-space TextMeshPro wins; the UI text is written only
		// when it is null.
		if(textMeshPro != null)
		{
			textMeshPro.text = GameKeyWord.KeyTagCoverted(finalText, true);
		}else if (textUIMeshPro != null)
		{
			textUIMeshPro.text = GameKeyWord.KeyTagCoverted(finalText, true);
		}
	}
}
