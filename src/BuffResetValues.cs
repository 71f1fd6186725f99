/// <summary>
/// Four public float settings for a buff: time, reach, angle and scope.
/// </summary>
public struct BuffResetValues
{
	public float _BuffTime;

	public float _BuffReach;

	public float _BuffAngle;

	public float _BuffScope;
}
