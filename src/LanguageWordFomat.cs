/*
 * Serializable group of per-language text settings, tagged with the use type they serve.
 */
using UnityEngine;

[System.Serializable]
public struct LanguageWordFomat
{
    public LanguageWordFomatUseType languageWordFomatUseType;
    public LanguageSettingData[] languageSettingDatas;
}
