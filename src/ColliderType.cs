/// <summary>
/// Collider shapes: None 0, Capsule 1, Box 2.
/// </summary>
public enum ColliderType
{
	None,
	Capsule,
	Box
}
