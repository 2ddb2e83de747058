/// <summary>
/// Selects whether a language asset maps one to one, one to many, or one to one to many.
/// </summary>
public enum LanguageAssetFomat
{
    OneToOne,
    OneToMuilt,
    OneToOneToMuilt
}
