/// <summary>
/// Touch move targeting: Position is 0, the default, and Target is 1.
/// </summary>
public enum TouchMoveType
{
    Position,
    Target,
}
