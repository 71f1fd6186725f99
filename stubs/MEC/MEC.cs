// Stand-in for the MEC (More Effective Coroutines) library: src only names its namespace in using-directives.
namespace MEC
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
