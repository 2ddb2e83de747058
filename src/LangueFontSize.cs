/*
 * Serializable pairing of one language with the font size used for it.
 */
using System;

[Serializable]
public struct LangueFontSize
{
    public Language language;
    public int fontSize;
}
