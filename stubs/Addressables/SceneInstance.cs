// Stand-in for Addressables' SceneInstance (UnityEngine.ResourceManagement.ResourceProviders): a scene loaded through the engine's SceneManager;
// one loaded with activateOnLoad false is held until ActivateAsync.
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        readonly string m_Name;
        readonly AsyncOperation m_Operation;

        internal SceneInstance(string name, AsyncOperation operation)
        {
            m_Name = name;
            m_Operation = operation;
        }

        public Scene Scene { get { return new Scene(m_Name); } }

        public AsyncOperation ActivateAsync()
        {
            if (m_Operation != null)
                m_Operation.allowSceneActivation = true;
            return m_Operation;
        }
    }
}
