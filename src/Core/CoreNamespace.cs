namespace Core
{
    /// <summary>
    /// Marks the namespace that BossTutorial imports; nothing of it is used.
    /// </summary>
    internal static class CoreNamespace
    {
    }
}
