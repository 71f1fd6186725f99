/*
 * Keeps a character's info and its selected and representative flags as fields and copies them
 * onto the child object whenever one exists. InsertSlot stores the info, sets _isInit and enables
 * the child, and Initialize then writes the name, the first level and both flags.
 * SetActiveSelectLine and SetRepresent always store the flag but change the images only while
 * _child is not null, so a flag set while the child is released is applied the next time
 * Initialize runs.
 */
using UnityEngine;

/// <summary>
/// A row of another player's character list: the character's name and level, its selection line and its representative mark.
/// </summary>
public class UIOtherPlayerCharactersInfoSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtLevel;
    protected PackedSprite _imgSelectLine;
    protected PackedSprite _imgRepresent;

    public OtherCharacterInfo _info;
    public bool _isSelected;
    public bool _isRepresent;

    public UIOtherPlayerCharactersInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351225;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtLevel");
        _imgSelectLine = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgSelectLine");
        _imgRepresent = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgRepresent");
    }

    protected override void Initialize()
    {
        _txtName.Text = _info._Name;
        // Only the first entry of _Levels is shown.
        _txtLevel.Text = _info._Levels[0].ToString();
        _imgSelectLine.gameObject.SetActive(_isSelected);
        _imgRepresent.gameObject.SetActive(_isRepresent);
    }

    public void InsertSlot(OtherCharacterInfo info)
    {
        _info = info;
        _isInit = true;
        EnableChildObject();
    }

    public void SetActiveSelectLine(bool isActive)
    {
        _isSelected = isActive;
        // While the child is released, only the stored flag changes.
        if (_child != null)
        {
            _imgSelectLine.gameObject.SetActive(isActive);
        }
    }

    public void SetRepresent(bool isRepresent)
    {
        _isRepresent = isRepresent;
        if (_child != null)
        {
            _imgRepresent.gameObject.SetActive(isRepresent);
        }
    }
}
