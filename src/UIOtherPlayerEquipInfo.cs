/*
 * Opens empty and is filled by two separate calls: SetInfo writes the name, the first level and
 * the VIP grade, and SetEquipItems swaps in a new map from part to item and redraws the equipment
 * text. Back input is turned on and _Awake calls BackStepUI. Closing destroys this container and
 * also the one named by UIOtherPlayerCharactersInfo.GetDefaultName.
 */
using System.Collections.Generic;

/// <summary>
/// Another player's character and equipment, looked up by name: the character's name, levels and
/// VIP grade and the item in each equipment part.
/// </summary>
public class UIOtherPlayerEquipInfo : UIContainerBase
{
    protected SpriteText _txtName;
    protected SpriteText _txtLevel;
    protected SpriteText _txtVip;
    protected SpriteText _txtEquip;

    public OtherCharacterInfo _info;
    public int _vip;
    /// <summary>
    /// Starts empty, so a Refresh before SetEquipItems shows an empty text.
    /// </summary>
    public Dictionary<Constants.EquipmentParts, EquipmentItem> _equipItems = new Dictionary<Constants.EquipmentParts, EquipmentItem>();

    public static string GetDefaultName()
    {
        return "UIOtherPlayerEquipInfo";
    }

    public static UIOtherPlayerEquipInfo Create()
    {
        UIOtherPlayerEquipInfo ui = Create<UIOtherPlayerEquipInfo>(GetDefaultName(), 351149, false);
        ui.Open();
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void SetChild()
    {
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
        _txtLevel = FindChildComponent<SpriteText>(transform, "_txtLevel");
        _txtVip = FindChildComponent<SpriteText>(transform, "_txtVip");
        _txtEquip = FindChildComponent<SpriteText>(transform, "_txtEquip");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    /// <summary>
    /// Closes the player's characters list beside it too (UIOtherPlayerCharactersInfo has no close
    /// of its own).
    /// </summary>
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIOtherPlayerCharactersInfo.GetDefaultName());
    }

    public void SetInfo(OtherCharacterInfo info, int vip)
    {
        _info = info;
        _vip = vip;
        _txtName.Text = info._Name;
        // Only _Levels[0] is shown, and info must not be null because it is read at once.
        _txtLevel.Text = "Lv. " + info._Levels[0];
        _txtVip.Text = "VIP " + vip;
    }

    public void SetEquipItems(Dictionary<Constants.EquipmentParts, EquipmentItem> equipItems)
    {
        // Keeps the caller's dictionary itself, not a copy, so later changes to it show on the
        // next Refresh; it must not be null because Refresh enumerates it immediately.
        _equipItems = equipItems;
        Refresh();
    }

    /// <summary>
    /// The worn items' names, one a line.
    /// </summary>
    public override void Refresh()
    {
        // The base Refresh runs first, and then the equipment text is rebuilt from scratch each
        // time.
        base.Refresh();
        List<string> names = new List<string>();
        // Names come in the dictionary's enumeration order, which Dictionary does not tie to the
        // part order.
        foreach (EquipmentItem item in _equipItems.Values)
        {
            names.Add(item._ItemTableInfo.ItemName);
        }
        // Two items give "A\nB" with no trailing newline, and an empty map gives an empty string.
        _txtEquip.Text = string.Join("\n", names);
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
