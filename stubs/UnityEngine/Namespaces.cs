// Stands in for the Unity engine's namespaces UnityEngine.UI, UnityEngine.Events and
// UnityEngine.SceneManagement: src names them in using directives only, so each just has to exist.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}
