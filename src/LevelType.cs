/// <summary>
/// Level types: Normal is 0 and Paragon is 1, with Count at 2 giving the number of types.
/// </summary>
public enum LevelType
{
	Normal,
	Paragon,
	Count
}
