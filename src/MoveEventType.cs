/// <summary>
/// Move outcome events: Cancel is 0 and Complete is 1.
/// </summary>
public enum MoveEventType
{
	Cancel,
	Complete
}
