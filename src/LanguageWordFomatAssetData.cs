/*
 * Data-only asset pairing word-format entries with per-subtype font data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "LanguageWordFomatAssetData")]
public class LanguageWordFomatAssetData : ScriptableObject
{
    public LanguageWordFomat[] languageWordFomats;
    public FontObjectData[] languageFonts;
}
