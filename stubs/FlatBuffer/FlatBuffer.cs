// Stand-in for the FlatBuffer library: src only names its namespace in a using-directive.
namespace FlatBuffer
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
