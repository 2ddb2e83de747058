// Stand-in for Unity namespaces the scripts only import (UnityEngine.Assertions, .Profiling, .Scripting, .Serialization, .Sprites, .U2D, .UIElements, .Networking.PlayerConnection): one internal type each so the namespace exists.
namespace UnityEngine.Assertions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Profiling
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Scripting
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Sprites
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.U2D
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.UIElements
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Networking.PlayerConnection
{
    internal static class NamespacePlaceholder
    {
    }
}
