// Stand-in for Cinemachine (namespace Cinemachine): the scripts only import the namespace and use none of its types, so it holds one internal placeholder type.
namespace Cinemachine
{
    internal static class NamespacePlaceholder
    {
    }
}
