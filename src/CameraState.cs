/// <summary>
/// Camera states: None 0, Shake 1, Directing 2.
/// </summary>
public enum CameraState
{
	None,
	Shake,
	Directing
}
