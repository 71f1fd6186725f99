// Stand-in for the A* Pathfinding library: src only names its namespace in a using-directive.
namespace Pathfinding
{
}
