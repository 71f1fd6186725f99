// Stand-in for the BestHTTP library: src only names its namespace in a using-directive.
namespace BestHTTP
{
}
