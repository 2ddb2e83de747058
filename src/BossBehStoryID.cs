/// <summary>
/// BOSS戰鬥中台詞的Key(BossMain.contentDic，來自該BOSS的langBossInBattle表)
/// </summary>
public static class BossBehStoryID
{
    //開場
    public const string inBattleStart = "inBattleStart";
    //戰鬥中
    public const string inBattleContent01 = "inBattleContent01";
    /// <summary>
    /// Like inBattleContent01, these are further in-battle line keys, each spelled exactly as its
    /// constant name.
    /// </summary>
    public const string inBattleContent02 = "inBattleContent02";
    public const string inBattleContent03 = "inBattleContent03";
}
