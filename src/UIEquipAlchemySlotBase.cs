/*
 * Shows one row of the alchemy list with two localized item names. InserItem stores the parent and
 * both codes, marks the slot filled and enables its child object. Initialize then writes the names
 * from those codes. SetChildObject finds the two labels inside the prefab named by
 * UIEquipAlchemySlot.GetPrefabPathKey.
 */
using UnityEngine;

/// <summary>
/// A row of the alchemy list: two item codes side by side (0 leaves the right one empty).
/// </summary>
public class UIEquipAlchemySlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtLeftName;
    protected SpriteText _txtRightName;

    public UIEquipAlchemy _parent;
    public int _leftItemCode;
    public int _rightItemCode;

    public UIEquipAlchemySlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return UIEquipAlchemySlot.GetPrefabPathKey();
    }

    protected override void SetChildObject()
    {
        _txtLeftName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtLeftName");
        _txtRightName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtRightName");
    }

    protected override void Initialize()
    {
        _txtLeftName.Text = LocalizationUtil.GetName(_leftItemCode);
        // A right code of 0 hides the right label and leaves its text unchanged. Any other code
        // shows the label with that item's name.
        _txtRightName.gameObject.SetActive(_rightItemCode != 0);
        if (_rightItemCode != 0)
        {
            _txtRightName.Text = LocalizationUtil.GetName(_rightItemCode);
        }
    }

    public void InserItem(UIEquipAlchemy parent, int leftItemCode, int rightItemCode)
    {
        _parent = parent;
        _leftItemCode = leftItemCode;
        _rightItemCode = rightItemCode;
        // _isInit is set before EnableChildObject, and it marks the slot as filled.
        _isInit = true;
        EnableChildObject();
    }
}
