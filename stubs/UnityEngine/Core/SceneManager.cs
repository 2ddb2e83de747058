// Stand-in for Unity's SceneManagement: a scene is a name that the host registers (Engine.RegisterScene) with the code that builds its objects.
// Loading unloads the old scene's objects (but DontDestroyOnLoad ones) in the next frame and builds the new one; an unregistered name loads an empty scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
        internal static readonly List<string> s_Loaded = new List<string>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static string s_Active = "";
        static string s_Building;

        class Pending
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public bool unload;
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static string SceneForNewObjects { get { return s_Building ?? s_Active; } }

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add(new Pending { name = sceneName, mode = mode, op = new AsyncOperation() });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var p = new Pending { name = sceneName, mode = mode, op = new AsyncOperation() };
            s_Pending.Add(p);
            return p.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var p = new Pending { name = sceneName, op = new AsyncOperation(), unload = true };
            s_Pending.Add(p);
            return p.op;
        }

        // Called by the host driver at the start of each frame.
        internal static void ProcessPending()
        {
            foreach (var p in s_Pending.ToList())
            {
                if (!p.unload && !p.op.allowSceneActivation)
                {
                    p.op.progress = 0.9f;
                    continue;
                }
                s_Pending.Remove(p);
                if (p.unload) Unload(p.name); else Load(p.name, p.mode);
                p.op.Finish();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (string old in s_Loaded.ToList()) Unload(old);
                s_Active = name;
            }
            if (!s_Loaded.Contains(name)) s_Loaded.Add(name);
            Action build;
            if (!Engine.s_Scenes.TryGetValue(name, out build))
                Debug.Log("Scene '" + name + "' is not registered with the host: it loads empty.");
            s_Building = name;
            try { Engine.Build(build ?? (() => { })); }
            finally { s_Building = null; }
            Debug.Log("Scene loaded: " + name);
            sceneLoaded?.Invoke(new Scene(name), mode);
        }

        static void Unload(string name)
        {
            foreach (var go in Engine.s_GameObjects.Where(g => g.transform.m_Parent == null && g.m_Scene == name).ToList())
                Engine.DestroyNow(go);
            s_Loaded.Remove(name);
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = "";
            s_Building = null;
        }
    }
}
