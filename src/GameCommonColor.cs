/*
 * Holds the shared palette as static readonly Color values, plus GetColor, which maps a
 * CommonRegisterColor to one of them. Because Color is a struct, each read hands the caller a
 * copy, so callers cannot alter the shared values. Colors built with three arguments get alpha 1.
 * Several entries hold identical values under different names and must be edited separately.
 */
using UnityEngine;

/// <summary>
/// 公共色彩
/// </summary>
public class GameCommonColor
{
	/// <summary>
	/// Only OptionLight and OptionDark are mapped. Every other CommonRegisterColor value falls to
	/// the default and yields opaque white, so a new member needs its own case to get another
	/// color.
	/// </summary>
	public static Color GetColor(CommonRegisterColor commonRegisterColor)
	{
		switch (commonRegisterColor)
		{
			case CommonRegisterColor.OptionLight:
				return optionWordColorLight;
			case CommonRegisterColor.OptionDark:
				return optionWordColorDark;
			default:
				return Color.white;
		}
	}

	/// <summary>
	/// A dark gray at 0.2 per channel, fully opaque. selectBlockColor holds the same value, and
	/// tipDashColor repeats it with an explicit alpha of 1.
	/// </summary>
	[HideInInspector]
	public static readonly Color usedRemainChanceColor = new Color(0.2f, 0.2f, 0.2f);
	[HideInInspector]
	public static readonly Color selectBlockColor = new Color(0.2f, 0.2f, 0.2f);
	/// <summary>
	/// 45 / 1000f evaluates to 0.045 in each channel, a near-black with alpha 1. The float literal
	/// keeps this from being integer division, which would give 0.
	/// </summary>
	[HideInInspector]
	public static readonly Color blackColor = new Color(45 / 1000f, 45 / 1000f, 45 / 1000f);
	[HideInInspector]
	public static readonly Color whiteColor = new Color(1f, 1f, 1f, 0.8f);
	/// <summary>
	/// Pure red at alpha 0.4; highRedColor is the same red at 0.8, so the pair differs only in
	/// opacity.
	/// </summary>
	[HideInInspector]
	public static readonly Color lowRedColor = new Color(1f, 0f, 0f, 0.4f);
	[HideInInspector]
	public static readonly Color highRedColor = new Color(1f, 0f, 0f, 0.8f);
	[HideInInspector]
	public static readonly Color tipDashColor = new Color(0.2f, 0.2f, 0.2f, 1f);
	[HideInInspector]
	public static readonly Color ferverStateColor = new Color(0.25f, 0.25f, 0.25f, 1f);
	[HideInInspector]
	public static readonly Color strikeLineAttack = new Color(0.73f, 0.87f, 0.98f, 1f);
	[HideInInspector]
	public static readonly Color skillBlue = new Color(0.61f, 0.7f, 0.98f, 1f);
	[HideInInspector]
	public static readonly Color skillGreen = new Color(0.58f, 0.74f, 0.50f, 1f);
	/// <summary>
	/// standHurt holds exactly these channels, yet the two are separate fields.
	/// </summary>
	[HideInInspector]
	public static readonly Color skillRed = new Color(0.81f, 0.29f, 0.31f, 1f);
	[HideInInspector]
	public static readonly Color skillYellow = new Color(0.99f, 1f, 0.825f, 1f);
	[HideInInspector]
	public static readonly Color skillOrange = new Color(0.94f, 0.70f, 0.19f, 1f);
	[HideInInspector]
	public static readonly Color healingBg = new Color(0.5f, 0.5f, 0.5f, 1f);
	[HideInInspector]
	public static readonly Color standHurt = new Color(0.81f, 0.29f, 0.31f, 1f);
	/// <summary>
	/// White with alpha 0, so it renders fully transparent while its RGB stays white.
	/// </summary>
	[HideInInspector]
	public static readonly Color alphaColor = new Color(1f, 1f, 1f, 0f);
	[HideInInspector]
	public static readonly Color noEquipColor = new Color(0.75f, 0.44f, 0.074f, 1f);
	[HideInInspector]
	public static readonly Color whiteFlashColor = new Color(0.75f, 0.75f, 0.75f, 1f);
	[HideInInspector]
	public static readonly Color redFlashColor = new Color(0.75f, 0f, 0f, 1f);
	/// <summary>
	/// Same red as redFlashColor (0.75, with no green or blue) but at half opacity.
	/// </summary>
	[HideInInspector]
	public static readonly Color redFlashColorAlpha = new Color(0.75f, 0f, 0f, 0.5f);
	/// <summary>
	/// Plain white, the same value as optionWordColorLight, which GetColor returns for OptionLight.
	/// </summary>
	[HideInInspector]
	public static readonly Color optionScaleColorLight = Color.white;
	[HideInInspector]
	public static readonly Color optionScaleColorDark = new Color(0.25f, 0.25f, 0.25f, 1f);
	[HideInInspector]
	public static readonly Color optionWordColorLight = Color.white;
	/// <summary>
	/// Returned by GetColor for OptionDark: a light gray at 0.7 per channel, fully opaque.
	/// </summary>
	[HideInInspector]
	public static readonly Color optionWordColorDark = new Color(0.7f, 0.7f, 0.7f, 1f);
	[HideInInspector]
	public static readonly Color moduleImageColorRed = new Color(0.89f, 0.25f, 0.22f, 1f);
	[HideInInspector]
	public static readonly Color moduleImageColorBlue = new Color(0.34f, 0.67f, 0.82f, 1f);
	[HideInInspector]
	public static readonly Color moduleImageColorGreen = new Color(0.5f, 0.75f, 0.34f, 1f);

	[HideInInspector]
	public static readonly Color checkPointPassColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	//站位顏色
	[HideInInspector]
	public static readonly Color standRed = new Color(1f, 0.4f, 0.4f, 1f);
	[HideInInspector]
	public static readonly Color standPurple = new Color(0.77f, 0.57f, 1f, 1f);
	[HideInInspector]
	public static readonly Color standBlue = new Color(0.475f, 0.965f, 1f, 1f);
	[HideInInspector]
	public static readonly Color standOrange = new Color(1f, 0.78f, 0f, 1f);
	//傳送點顏色
	[HideInInspector]
	public static readonly Color sceneTeleplotPurpleDefault = new Color(0.4252174f, 0.2863564f, 0.5188679f, 1f);//"6B48A1"
	/// <summary>
	/// The trailing hex text is only a comment; the float channels are what the game uses, so an
	/// edit must change them.
	/// </summary>
	[HideInInspector]
	public static readonly Color sceneTeleplotBlueDefault = new Color(0f, 0.34706f, 0.5372549f, 1f);//"006A89"
	//黑色 當UI物件刪除會轉黑
	[HideInInspector]
	public static readonly Color blackDeleteColor = new Color(0.3f, 0.3f, 0.3f);

	//下面是再改TMP位階顏色時會用的色彩碼
	//橘 1600-1700
	[HideInInspector]
	public static readonly Color cbOrangeTritan = new Color(1f, 1f, 0f);
	//紫 1862-1941
	[HideInInspector]
	public static readonly Color cbPurpleTritan = new Color(0.14f, 1f, 0f);
	//橘 700 (橘紅)
	[HideInInspector]
	public static readonly Color cbOrangeProtan = new Color(1f, 1f, 0f);
	//紫 1400 (綠)
	[HideInInspector]
	public static readonly Color cbPurpleProtanWhiteGreen = new Color(0.55f, 1f, 0.79f);
	//紫 1500 (蘑菇)
	[HideInInspector]
	public static readonly Color cbPurpleProtanWhiteBlue = new Color(1f, 0f, 1f);
	//紫 1600 (朋內)
	[HideInInspector]
	public static readonly Color cbPurpleProtanOriginBlue = new Color(0.55f, 1f, 0.9f);
	//藍 1300
	[HideInInspector]
	public static readonly Color cbBlueProtan = new Color(0f, 0.5f, 1f);

	//傳送點紫3 2862-2941 1625-1735 差異1
	[HideInInspector]
	public static readonly Color cbSceneTeleplotPurpleTritan = new Color(0.04f, 0.68f, 0f);
	//傳送點紫0 1160-1200 2390-2500
	[HideInInspector]
	public static readonly Color cbSceneTeleplotPurpleProtanWhiteBlue = new Color(0.5f, 0f, 0.5f);
	//傳送點紫1 1000-1200 1600-2000
	[HideInInspector]
	public static readonly Color cbSceneTeleplotPurpleProtanWhiteGreen = new Color(0f, 0.52f, 0.35f);
}
