// Stand-in for the engine namespaces that src only names in using-directives (UnityEngine.UI, UnityEngine.Events).
namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
}
