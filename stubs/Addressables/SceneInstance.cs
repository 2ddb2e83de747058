// Stand-in for Addressables' SceneInstance (UnityEngine.ResourceManagement.ResourceProviders): a scene loaded through the engine's SceneManager;
// one loaded with activateOnLoad false is held until ActivateAsync.
namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        readonly AsyncOperation m_Operation;

        internal SceneInstance(AsyncOperation operation)
        {
            m_Operation = operation;
        }

        public AsyncOperation ActivateAsync()
        {
            if (m_Operation != null)
                m_Operation.allowSceneActivation = true;
            return m_Operation;
        }
    }
}
