// Stand-in for HOTween namespaces that src only names in using-directives (HOTween_v2, Holoville.HOTween.Core.Easing).
namespace HOTween_v2
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Holoville.HOTween.Core.Easing
{
    /// <summary>
    /// Makes the namespace exist: a namespace without a type is not seen by other assemblies.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
