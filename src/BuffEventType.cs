/// <summary>
/// How a buff is delivered, from None at 0 to Direct at 3.
/// </summary>
public enum BuffEventType
{
	None,
	Damage,
	ProjectileDamage,
	Direct
}
