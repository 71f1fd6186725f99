/*
 * Holds one item code and amount and shows them as the item's localized name and the amount as a
 * plain number. InsertItem sets both fields before it sets _isInit and calls EnableChildObject, so
 * Initialize reads the new pair. SetChildObject finds the two texts under _child.
 */
using UnityEngine;

/// <summary>
/// An item got in the stage: its name and amount.
/// </summary>
public class UIGetItemInStageSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtCount;

    public int _itemCode;
    public int _amount;

    public UIGetItemInStageSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351223;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtCount = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtCount");
    }

    protected override void Initialize()
    {
        _txtName.Text = LocalizationUtil.FindName(_itemCode);
        // Shown without grouping, so 1500 reads "1500".
        _txtCount.Text = _amount.ToString();
    }

    public void InsertItem(int itemCode, int amount)
    {
        _itemCode = itemCode;
        _amount = amount;
        _isInit = true;
        EnableChildObject();
    }
}
