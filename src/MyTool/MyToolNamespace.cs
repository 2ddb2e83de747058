namespace MyTool
{
    /// <summary>
    /// Marks the namespace that BossShadowKnightLeader imports; nothing of it is used.
    /// </summary>
    internal static class MyToolNamespace
    {
    }
}
