/*
 * InsertItem stores a pet's code, sequence, level and type, sets _isInit and enables the child.
 * Initialize and SetSeletedSlot both go through Refresh, which writes the localized name, the
 * level and the selected mark. Refresh returns early while _child is null, so a selection made on
 * a released slot is kept in _isSelected and shown the next time Initialize runs.
 */
using UnityEngine;

/// <summary>
/// A pet in the pet list: its code, and for an owned pet its sequence, level and piece count; the selected pet is marked.
/// </summary>
public class UIPetInfoSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtLevel;
    protected PackedSprite _imgSelected;

    public int _petCode;
    public int _petSeq;
    public int _petLv;
    public int _petPieceCount;
    /// <summary>
    /// Stays UnDefined until InsertItem gives a type.
    /// </summary>
    public enumPetType _petType = enumPetType.UnDefined;
    public UIPetInfo.enumPetState _curPetState;
    public bool _isSelected;

    public UIPetInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351227;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtLevel");
        _imgSelected = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgSelected");
    }

    protected override void Initialize()
    {
        Refresh();
    }

    public override void Refresh()
    {
        // No child object means nothing to draw; the stored fields stay as they are.
        if (_child == null)
        {
            return;
        }
        _txtName.Text = LocalizationUtil.FindName(_petCode);
        // The level is shown as a plain number.
        _txtLevel.Text = _petLv.ToString();
        _imgSelected.gameObject.SetActive(_isSelected);
    }

    public void InsertItem(int petCode, int petSeq, int petLevel, enumPetType petType)
    {
        _petCode = petCode;
        _petSeq = petSeq;
        _petLv = petLevel;
        _petType = petType;
        _isInit = true;
        EnableChildObject();
    }

    public void SetSeletedSlot(bool isSelected)
    {
        _isSelected = isSelected;
        Refresh();
    }
}
