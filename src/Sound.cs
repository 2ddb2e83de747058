/// <summary>
/// SoundManager 的音效標籤，用 ToString() 取得標籤名
/// </summary>
public enum Sound
{
    battle_horseStep,//馬蹄聲(循環)
}
