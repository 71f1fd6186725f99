using UnityEngine;

/// <summary>
/// A row of the piece-crafted item list: the item's view, attached when the row comes into the
/// list.
/// </summary>
public class UIPieceProducedItemBase : UILItemChildContainerBase
{
    public UIPieceProducedItemBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
        _isInit = true;
    }

    protected override int GetChildObjectPathKey()
    {
        return UIPieceProducedItemSlot.GetPrefabPathKey();
    }
}
