/// <summary>
/// The level-up window: the equipment to level up plus the ingredients picked from the bag. Full
/// once every ingredient slot holds an item.
/// </summary>
public class UIEquipLevelUp : UIContainerBase
{
    public const int IngredientSlotCount = 5;

    protected UICommonBase _uiTitle;

    public EquipmentItem _targetEquip;

    protected System.Collections.Generic.List<EquipmentItem> _ingredients = new System.Collections.Generic.List<EquipmentItem>();

    public bool HasSelectedItem
    {
        get
        {
            return _ingredients.Count >= IngredientSlotCount;
        }
    }

    public static string GetDefaultName()
    {
        return "UIEquipLevelUp";
    }

    public static UIEquipLevelUp Create()
    {
        return Create(null);
    }

    public static UIEquipLevelUp Create(EquipmentItem targetEquip)
    {
        UIEquipLevelUp ui = Create<UIEquipLevelUp>(GetDefaultName(), 351253, false);
        ui.Setup(targetEquip);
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

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(EquipmentItem targetEquip)
    {
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipLevelUp, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        _targetEquip = targetEquip;
        _ingredients.Clear();
        Open();
    }

    /// <summary>
    /// Picks equip from the bag: the target while none is set, else an ingredient; picking a
    /// chosen ingredient again takes it back.
    /// </summary>
    public void SetItem(EquipmentItem equip)
    {
        if (equip == null)
        {
            return;
        }
        if (_targetEquip == null)
        {
            _targetEquip = equip;
        }
        else if (_ingredients.Contains(equip))
        {
            _ingredients.Remove(equip);
        }
        else if (equip != _targetEquip && !HasSelectedItem)
        {
            _ingredients.Add(equip);
        }
        Refresh();
    }
}
