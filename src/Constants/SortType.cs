namespace Constants
{
    /// <summary>
    /// The item table's sort_type of the rune design scrolls, following the item sorts of ItemSortType.
    /// </summary>
    public enum SortType
    {
        AncientAdvance = 5,
        AncientOption,
        AncientShape,
    }
}
