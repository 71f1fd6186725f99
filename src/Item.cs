/// <summary>
/// Item values the views compare with.
/// </summary>
public class Item
{
    /// <summary>
    /// The item table's sort_type.
    /// </summary>
    public enum TYPE
    {
        EQUIPMENT = (int)Constants.ItemSortType.Equip,
    }
}
