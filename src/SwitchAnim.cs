using UnityEngine;

/// <summary>
/// An animated switch in the settings page (UIGameSetting.fourDir); no member of it is called.
/// </summary>
public class SwitchAnim : MonoBehaviour
{
}
