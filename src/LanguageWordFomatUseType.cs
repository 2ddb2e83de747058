/// <summary>
/// Use types a word format can be tagged with; None (0) is the default.
/// </summary>
public enum LanguageWordFomatUseType
{
    None,
    TiitleOption
}
