/// <summary>
/// Collider trigger states: None is 0, then Enter, Exit and Stay at 1 to 3.
/// </summary>
public enum ColliderTriggerState
{
	None,
	Enter,
	Exit,
	Stay
}
