/*
 * Create puts the container under the given parent at local z -50, opens it and fills its scroll
 * list. Refresh empties the list, then walks every code in the item category of the data table and
 * adds a 600 by 200 row for each item whose first craft material has a positive code and whose
 * required class equals the hero's class code. SetAlarmImg is separate and shows or hides the
 * alarm image from ItemEquipCraft's _newBadge flag.
 */
using UnityEngine;

/// <summary>
/// The list of items that can be crafted from pieces, shown over the character window: the
/// equipment of the hero's class whose row names a craft material. The alarm image marks that a
/// new item can be crafted.
/// </summary>
public class UIPieceProducedItem : UIContainerBase
{
    protected UIScrollList _scrList;
    protected PackedSprite _imgAlarm;

    public static string GetDefaultName()
    {
        return "UIPieceProducedItem";
    }

    public static UIPieceProducedItem Create(Transform parent)
    {
        UIPieceProducedItem ui = Create<UIPieceProducedItem>(GetDefaultName(), 568308, false);
        // The container is parented to the given transform, so it moves with that transform.
        ui.transform.parent = parent;
        ui.transform.localPosition = new Vector3(0f, 0f, -50f);
        ui.Open();
        ui.Refresh();
        return ui;
    }

    public override void Refresh()
    {
        // The list is cleared first, so calling Refresh again rebuilds it rather than adding
        // duplicate rows.
        _scrList.ClearList(true);
        int classCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        foreach (int code in SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes((int)Constants.CodeTableCategory.Item))
        {
            int pieceCode;
            int needCount;
            ItemTableInfo info = ItemTableInfo.GetItemInfo(code);
            // Only material index 1 is asked for; items that report a material code of 0 or less
            // get no row.
            info.GetCraftMaterialItemCode(1, out pieceCode, out needCount);
            // With a hero class code of 3, an item that needs class 3 and has a positive material
            // code gets a row; one that needs any other class does not.
            if (pieceCode > 0 && info.NeedClassInt == classCode)
            {
                UIPieceProducedItemRoot.Create(_scrList, new Vector2(600f, 200f))._itemSlot.InsertItem(code);
            }
        }
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void SetChild()
    {
        _scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
        _imgAlarm = FindChildComponent<PackedSprite>(transform, "_imgAlarm");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SetAlarmImg()
    {
        // Only shows the flag's current value; it does not change again until this method is
        // called.
        _imgAlarm.gameObject.SetActive(ItemEquipCraft.Instance._newBadge);
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
