// Stand-in for the MsgPack.Cli library: src only names its namespaces in using-directives and uses nothing from them.
namespace MsgPack
{
}

namespace MsgPack.Serialization
{
}
