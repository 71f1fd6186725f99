// Stand-in for the MsgPack.Cli library: src only names its namespaces in using-directives and uses nothing from them.
namespace MsgPack
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MsgPack.Serialization
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
