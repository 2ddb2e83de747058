namespace MyUILibrary
{
    /// <summary>
    /// Marks the namespace that ChapterTalker and StoryTalk import; nothing of it is used.
    /// </summary>
    internal static class MyUILibraryNamespace
    {
    }
}
