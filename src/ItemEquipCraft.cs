/// <summary>
/// State of crafting equipment from pieces: _newBadge marks that something new can be crafted
/// until the crafting list is opened.
/// </summary>
public class ItemEquipCraft : SingletonGameObjectBase<ItemEquipCraft>
{
    public bool _newBadge = false;
}
