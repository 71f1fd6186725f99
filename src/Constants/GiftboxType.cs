namespace Constants
{
    /// <summary>
    /// What a gift sent to a friend holds (the first field of a gift entry).
    /// </summary>
    public enum GiftboxType
    {
        Item = 1,
    }
}
