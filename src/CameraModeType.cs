/// <summary>
/// Camera modes: None 0, FollowObject 1, Controll 2.
/// </summary>
public enum CameraModeType
{
	None,
	FollowObject,
	Controll
}
