/// <summary>
/// Marks a stage object that breaks when hit (barrels, bookshelves, barriers): attacks that
/// search for targets also pick these up.
/// </summary>
public interface IShatteringObject
{
}
