// Stand-in for Unity Addressables' static API (UnityEngine.AddressableAssets): loads read AddressablesCatalog and complete on the next frame;
// location look-ups complete at once (as the real ones do once the catalogue is loaded); scenes load through the engine's SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        /// <summary>
        /// Only two of the real enum's modes exist in this stub; Addressables also has UseFirst and
        /// Intersection.
        /// </summary>
        public enum MergeMode
        {
            None,
            Union
        }

        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key, Type type = null)
        {
            return Done(AddressablesCatalog.Locate(new[] { key }, type));
        }

        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(IEnumerable keys, MergeMode mode, Type type = null)
        {
            // The mode argument is ignored here, unlike Addressables, where it decides how the
            // locations found for several keys are combined.
            return Done(AddressablesCatalog.Locate(keys, type));
        }

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IList<IResourceLocation> locations, Action<TObject> callback)
        {
            return Queue<IList<TObject>>(op => Collect(locations, callback));
        }

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            return Queue<IList<TObject>>(op => Collect(AddressablesCatalog.Locate(new[] { key }, typeof(TObject)), callback));
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            return Queue<TObject>(op =>
            {
                foreach (var location in AddressablesCatalog.Locate(new[] { key }, typeof(TObject)))
                    return (TObject)(object)((CatalogLocation)location).asset;
                // A missing key logs a warning and completes with default here, unlike
                // Addressables, which fails the operation with an InvalidKeyException.
                Debug.LogWarning("Addressables: no " + typeof(TObject).Name + " under key '" + AddressablesCatalog.KeyName(key) + "'.");
                return default(TObject);
            });
        }

        // With activateOnLoad false the scene is held (loaded, not activated) until SceneInstance.ActivateAsync.
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string name = AddressablesCatalog.KeyName(key);
            AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(name, loadMode);
            sceneLoad.allowSceneActivation = activateOnLoad;
            sceneLoad.priority = priority;
            var op = new AsyncOp<SceneInstance>();
            op.load = o => new SceneInstance(sceneLoad);
            op.ready = () => sceneLoad.isDone || (!activateOnLoad && sceneLoad.progress >= 0.9f);
            ResourceManagerDriver.Enqueue(op);
            return op.Handle;
        }

        // The handle is no longer valid afterwards.
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (handle.Operation != null)
                handle.Operation.released = true;
        }

        static IList<TObject> Collect<TObject>(IList<IResourceLocation> locations, Action<TObject> callback)
        {
            var assets = new List<TObject>();
            if (locations == null)
                return assets;
            foreach (var location in locations)
            {
                var found = location as CatalogLocation;
                if (found == null || !(found.asset is TObject))
                    continue;
                var asset = (TObject)(object)found.asset;
                assets.Add(asset);
                callback?.Invoke(asset);
            }
            return assets;
        }

        static AsyncOperationHandle<T> Queue<T>(Func<AsyncOp<T>, T> load)
        {
            var op = new AsyncOp<T> { load = load };
            ResourceManagerDriver.Enqueue(op);
            return op.Handle;
        }

        static AsyncOperationHandle<T> Done<T>(T result)
        {
            var op = new AsyncOp<T> { result = result };
            op.Complete();
            return op.Handle;
        }
    }
}
