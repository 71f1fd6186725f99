/*
 * Shows one rune option line in a list slot. InsertSlot stores the option name and the value text,
 * marks the slot initialized and enables its child object, and Initialize copies both strings into
 * the texts.
 */
using UnityEngine;

/// <summary>
/// A row of the equipped runes' option list: the option's name and its value text.
/// </summary>
public class UIRuneEquipInfoSlotBase : UILItemChildContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtValue;

    /// <summary>
    /// Both strings start empty, so a slot shown before InsertSlot displays blank text rather than
    /// null.
    /// </summary>
    public string _optionName = string.Empty;
    public string _displayValue = string.Empty;

    public UIRuneEquipInfoSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override int GetChildObjectPathKey()
    {
        return 351273;
    }

    protected override void SetChildObject()
    {
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtName");
        _txtValue = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtValue");
    }

    protected override void Initialize()
    {
        _txtName.Text = _optionName;
        _txtValue.Text = _displayValue;
    }

    public void InsertSlot(string optionName, string displayValue)
    {
        _optionName = optionName;
        _displayValue = displayValue;
        _isInit = true;
        EnableChildObject();
    }
}
