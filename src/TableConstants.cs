/// <summary>
/// Values of table columns as the views compare them.
/// </summary>
public static class TableConstants
{
    /// <summary>
    /// The item table's sort_type.
    /// </summary>
    public enum SortType
    {
        Equipment = (int)Constants.ItemSortType.Equip,
    }
}
