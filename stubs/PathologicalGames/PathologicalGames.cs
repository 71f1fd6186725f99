// Stand-in for the PathologicalGames (PoolManager) library: src only names its namespace in a using-directive.
namespace PathologicalGames
{
}
