// Stand-in for Addressables' AssetReference (UnityEngine.AddressableAssets): a serialized key (the asset's GUID) that loads through the catalogue.
using System;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField]
        string m_AssetGUID = "";

        PendingOperation m_Operation;

        public AssetReference()
        {
        }

        public AssetReference(string guid)
        {
            m_AssetGUID = guid;
        }

        public virtual object RuntimeKey { get { return m_AssetGUID; } }

        /// <summary>
        /// A repeat load silently replaces the held operation here, whereas Addressables logs an
        /// error while the first is valid.
        /// </summary>
        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            var handle = Addressables.LoadAssetAsync<TObject>(RuntimeKey);
            m_Operation = handle.Operation;
            return handle;
        }

        public virtual void ReleaseAsset()
        {
            if (m_Operation != null)
                m_Operation.released = true;
            m_Operation = null;
        }
    }
}
