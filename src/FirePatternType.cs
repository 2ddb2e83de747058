/// <summary>
/// FireAdvanced 的發射模式名稱
/// </summary>
public static class FirePatternType
{
    public const string Advance = "Advance";
}
