// Stand-in for Unity's Application: the save folder (PersistentData under the working directory unless the host sets another), URL opening and Quit are logged.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The host (or a test) chooses the save folder.
        public static void SetPersistentDataPath(string path) { s_PersistentDataPath = path; }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }
}
