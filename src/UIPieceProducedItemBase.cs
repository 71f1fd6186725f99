/*
 * Shows one craftable item as a list row. SetChildObject binds the item view, the name and piece
 * texts and the make button once the row's child exists, and Initialize fills them from the item
 * table and the hero's inventory. InsertItem stores the code, enables the child and refreshes it,
 * and a make tap checks the pieces again before sending the craft request.
 */
using UnityEngine;

/// <summary>
/// A row of the piece-crafted item list: the item's view, attached when the row comes into the
/// list, with the pieces it takes (held / needed) and the make button, which asks the server when
/// the hero holds them.
/// </summary>
public class UIPieceProducedItemBase : UILItemChildContainerBase
{
    /// <summary>
    /// Zero or below means no item yet, and Initialize then leaves the texts as they are.
    /// </summary>
    public int _itemCode;

    protected UIItem _uiItem;
    protected SpriteText _txtName;
    protected SpriteText _txtPiece;

    public UIPieceProducedItemBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
        _isInit = true;
    }

    protected override int GetChildObjectPathKey()
    {
        return UIPieceProducedItemSlot.GetPrefabPathKey();
    }

    protected override void SetChildObject()
    {
        _uiItem = UIItem.Create(_child.transform.FindChild("_slotItem"), Vector2.zero);
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtPiece = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtPiece");
        UIContainerRoot.AddInputDelegate<UIButton>(_child.transform, "_btnMake", OnClickMake);
    }

    protected override void Initialize()
    {
        if (_itemCode <= 0)
        {
            return;
        }
        int pieceCode;
        int needCount;
        ItemTableInfo info = ItemTableInfo.GetItemInfo(_itemCode);
        // pieceCode and needCount come from the item's craft material data, so the counter reads
        // held / needed, e.g. "3 / 5".
        info.GetCraftMaterialItemCode(1, out pieceCode, out needCount);
        _uiItem.SetData(_itemCode);
        _txtName.Text = info.ItemName;
        _txtPiece.Text = SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, pieceCode) + " / " + needCount;
    }

    public override void Refresh()
    {
        // Initialize writes to objects found under _child, so without a child there is nothing to
        // update.
        if (_child != null)
        {
            Initialize();
        }
    }

    public void InsertItem(int itemCode)
    {
        _itemCode = itemCode;
        EnableChildObject();
        Refresh();
    }

    private void OnClickMake(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
        int pieceCode;
        int needCount;
        ItemTableInfo.GetItemInfo(_itemCode).GetCraftMaterialItemCode(1, out pieceCode, out needCount);
        // Counts are read again at tap time rather than taken from the text, so a hero holding 3
        // of 5 gets the warning and no request is sent.
        if (SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, pieceCode) < needCount)
        {
            UISystemFadeOutPopUp.Warning(920845012);
            return;
        }
        // The row refreshes whatever the reply says, so the counter follows the inventory after
        // the request.
        ProtocolManager.Instance.itemProtocol.RequestPieceProducedItem(_itemCode, (isSuccess) => Refresh());
    }
}
