// Stand-in for the FlatBuffer library: src only names its namespace in a using-directive.
namespace FlatBuffer
{
}
