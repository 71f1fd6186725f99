/// <summary>
/// Shape of a buff's area of effect: Circle 0, Rectangle 1.
/// </summary>
public enum BuffAreaType
{
	Circle,
	Rectangle
}
