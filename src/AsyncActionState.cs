/// <summary>
/// Four-step async action lifecycle: Enter 0, Wait 1, Progress 2, Complete 3.
/// </summary>
public enum AsyncActionState
{
	Enter,
	Wait,
	Progress,
	Complete
}
