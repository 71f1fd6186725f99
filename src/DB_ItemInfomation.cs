/// <summary>
/// Values of the item records of the game database.
/// </summary>
public static class DB_ItemInfomation
{
    /// <summary>
    /// Where an item record lies: the inventory, or a preset (an item shown, not owned).
    /// </summary>
    public static class eInvenType
    {
        public const int Inventory = 0;
        public const int Preset = 1;
    }
}
