namespace GameDataJson
{
    /// <summary>
    /// Marks the namespace that UIGameSetting imports; its JSON setting classes live in the global
    /// namespace.
    /// </summary>
    internal static class GameDataJsonNamespace
    {
    }
}
