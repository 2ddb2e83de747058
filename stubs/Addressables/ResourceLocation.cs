// Stand-in for Addressables' IResourceLocation (UnityEngine.ResourceManagement.ResourceLocations): where the catalogue found one asset.
using System;

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string PrimaryKey { get; }
        Type ResourceType { get; }
    }

    internal sealed class CatalogLocation : IResourceLocation
    {
        internal readonly Object asset;

        internal CatalogLocation(string key, Object asset)
        {
            PrimaryKey = key;
            this.asset = asset;
        }

        public string PrimaryKey { get; }

        public Type ResourceType { get { return asset.GetType(); } }
    }
}
