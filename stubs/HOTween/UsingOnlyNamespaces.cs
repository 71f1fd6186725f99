// Stand-in for HOTween namespaces that src only names in using-directives (HOTween_v2, Holoville.HOTween.Core.Easing).
namespace HOTween_v2
{
}

namespace Holoville.HOTween.Core.Easing
{
}
