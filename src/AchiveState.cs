/// <summary>
/// Outcome states numbered 0 to 3, from eState_None to eState_Failed.
/// </summary>
public enum AchiveState
{
	eState_None,
	eState_Complete,
	eState_AlreadyCompleted,
	eState_Failed
}
