// Stand-in for Addressables' IResourceLocation (UnityEngine.ResourceManagement.ResourceLocations): where the catalogue found one asset.
namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
    }

    internal sealed class CatalogLocation : IResourceLocation
    {
        internal readonly Object asset;

        internal CatalogLocation(Object asset)
        {
            this.asset = asset;
        }
    }
}
