/// <summary>
/// Auto-play setting with two values: None is 0 and Auto is 1.
/// </summary>
public enum AutoPlayType
{
	None,
	Auto
}
