namespace CanFlag
{
    /// <summary>
    /// Imported by Bomber, Exploder, Gear and MonsterBase (as MyCanFunc), none of which calls a
    /// member of it.
    /// </summary>
    public static class MyCanFunc
    {
    }
}
