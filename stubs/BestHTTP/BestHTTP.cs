// Stand-in for the BestHTTP library: src only names its namespace in a using-directive.
namespace BestHTTP
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
