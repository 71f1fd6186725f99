/// <summary>
/// Values of the item records as the database keeps them.
/// </summary>
public class DB_ItemInfomation
{
    /// <summary>
    /// Where an item record stands; Preset is an item made up on the client (a preview), in no bag.
    /// </summary>
    public class eInvenType
    {
        public const int Preset = 0;
    }
}
