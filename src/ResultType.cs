/// <summary>
/// The frames of a purchase result's title: a whole item, or a piece.
/// </summary>
public enum ResultType
{
    ITEM = 0,
    PIECE = 1,
}
