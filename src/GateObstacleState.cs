/// <summary>
/// Gate states: None 0, Opened 1, Openning 2, Closed 3, Closing 4.
/// </summary>
public enum GateObstacleState
{
	None,
	Opened,
	Openning,
	Closed,
	Closing
}
