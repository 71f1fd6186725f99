/// <summary>
/// The storage panel beside the bag: shows the item picked in the bag and is refreshed when the
/// stored items change.
/// </summary>
public class UIStorage : UIContainerBase
{
    /// <summary>
    /// Item picked in the bag; null while none is.
    /// </summary>
    public ItemBase _selectedItem;

    /// <summary>
    /// Whether the pick moves the item at once instead of asking first.
    /// </summary>
    public bool _isDirect;

    public static string GetDefaultName()
    {
        return "UIStorage";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public void SetSelectSlot(ItemBase item, bool isDirect)
    {
        _selectedItem = item;
        _isDirect = isDirect;
        Refresh();
    }
}
