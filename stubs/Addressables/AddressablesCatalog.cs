// Stand-in for the Addressables content catalogue (UnityEngine.AddressableAssets): the host or a test fills it with assets under keys or labels,
// and with scene builders; Addressables' loads read it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets
{
    public static class AddressablesCatalog
    {
        static readonly Dictionary<string, List<Object>> s_Entries = new Dictionary<string, List<Object>>();

        // An asset may be added under several keys and labels.
        public static void Add(string keyOrLabel, Object asset)
        {
            List<Object> list;
            if (!s_Entries.TryGetValue(keyOrLabel, out list))
                s_Entries[keyOrLabel] = list = new List<Object>();
            if (!list.Contains(asset))
                list.Add(asset);
        }

        // A scene loaded by this key is the engine scene of the same name.
        public static void AddScene(string key, Action build)
        {
            Engine.RegisterScene(key, build);
        }

        // Forgets every asset and every pending load.
        public static void Clear()
        {
            s_Entries.Clear();
            ResourceManagerDriver.Clear();
        }

        // An AssetReference stands for its RuntimeKey.
        internal static string KeyName(object key)
        {
            var reference = key as AssetReference;
            if (reference != null)
                key = reference.RuntimeKey;
            return key == null ? "" : key.ToString();
        }

        // The locations of the assets under any of the keys (a union without repeats) that are of the type (null: any).
        internal static IList<IResourceLocation> Locate(IEnumerable keys, Type type)
        {
            var found = new List<IResourceLocation>();
            var seen = new HashSet<Object>();
            foreach (var key in keys)
            {
                string name = KeyName(key);
                List<Object> list;
                if (!s_Entries.TryGetValue(name, out list))
                    continue;
                foreach (var asset in list)
                {
                    if ((object)asset == null || (type != null && !type.IsInstanceOfType(asset)) || !seen.Add(asset))
                        continue;
                    found.Add(new CatalogLocation(asset));
                }
            }
            return found;
        }
    }
}
