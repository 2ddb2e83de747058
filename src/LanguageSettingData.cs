/*
 * Serializable per-language text settings: a language, a word size, and a TextMeshPro font asset
 * and material.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

[System.Serializable]
public struct LanguageSettingData
{
    public Language languages;
    public int wordSize;
    public TMP_FontAsset tMP_FontAsset;
    public Material tMP_Material;
}
