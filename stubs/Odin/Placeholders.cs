// Stand-in for Odin's Sirenix.Serialization and Sirenix.Utilities namespaces: the scripts only import them, so each holds one internal placeholder type.
namespace Sirenix.Serialization
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sirenix.Utilities
{
    internal static class NamespacePlaceholder
    {
    }
}
