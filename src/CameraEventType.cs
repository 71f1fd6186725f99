/// <summary>
/// Camera event kinds, from None at 0 through StartMoving at 5.
/// </summary>
public enum CameraEventType
{
	None,
	Move,
	Zoom,
	Direction,
	DirectionEnd,
	StartMoving
}
