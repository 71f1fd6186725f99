/// <summary>
/// Infinity mode events: None is 0 and Result is 1.
/// </summary>
public enum ModeInfinityEventType
{
	None,
	Result
}
