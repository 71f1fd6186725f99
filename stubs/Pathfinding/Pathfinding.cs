// Stand-in for the A* Pathfinding library: src only names its namespace in a using-directive.
namespace Pathfinding
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
