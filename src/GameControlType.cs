/// <summary>
/// Control schemes: MoveController is 0, ScreenTouch is 1, and None comes last at 2.
/// </summary>
public enum GameControlType
{
	MoveController,
	ScreenTouch,
	None
}
