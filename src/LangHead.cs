/// <summary>
/// 語言表的名稱(ResDataBase.GetLanguageAssetData 的第一個參數)
/// </summary>
public static class LangHead
{
    //裝備
    public const string langEquip = "langEquip";
    //介面
    public const string langUI = "langUI";
}
