/// <summary>
/// Mission outcomes: None 0, Success 1, Fail 2.
/// </summary>
public enum MissionProgress
{
	None,
	Success,
	Fail
}
