// Stand-in for the MEC (More Effective Coroutines) library: src only names its namespace in using-directives.
namespace MEC
{
}
