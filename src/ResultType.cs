/// <summary>
/// The title frames of a single purchase result: a whole item, or a piece (pets and item pieces).
/// </summary>
public enum ResultType
{
    ITEM,
    PIECE
}
