namespace Table
{
    /// <summary>
    /// Values of the item table's columns as the item views compare them.
    /// </summary>
    public static class ItemTableInfoData
    {
        /// <summary>
        /// The item table's sort_type values.
        /// </summary>
        public static class ITEM_SORT_TYPE
        {
            public const int EQUIPMENT_PIECE = (int)Constants.ItemSortType.ItemPiece;
        }
    }
}
