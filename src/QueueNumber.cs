/// <summary>
/// Path keys of the views opened one at a time (queued).
/// </summary>
public enum QueueNumber
{
    ITEM_TOOLTIP = 4672,
}
