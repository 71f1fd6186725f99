using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level-up window: the equipment to level up plus the ingredients picked from the bag. Full
/// once every ingredient slot holds an item. The compose controller works out the level, the
/// experience and the price the ingredients give; Compose sends them (4306). That legacy reply
/// reaches no item handler (ProtocolManager routes commands below 10000 to the plain handler),
/// so the hero's items are read again (40001) for the result, and the price the request paid is
/// taken from the hero's gold once the item shows the experience.
/// </summary>
public class UIEquipLevelUp : UIContainerBase
{
    public const int IngredientSlotCount = 5;

    protected UICommonBase _uiTitle;

    public EquipmentItem _targetEquip;

    protected System.Collections.Generic.List<EquipmentItem> _ingredients = new System.Collections.Generic.List<EquipmentItem>();

    protected EquipComposeController _composeController = new EquipComposeController();

    protected UIBag _uiBag;
    protected UIItem _uiTarget;
    protected SpriteText _txtLevel;
    protected SpriteText _txtPriceGold;
    protected SpriteText _txtIngredients;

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

    protected override void SetChild()
    {
        base.SetChild();
        Transform bg = FindChildComponent<PackedSprite>(transform, "_imgBg").transform;
        _uiTarget = UIItem.Create(bg.FindChild("_slotTarget"), Vector2.zero);
        _txtLevel = FindChildComponent<SpriteText>(bg, "_txtLevel");
        _txtPriceGold = FindChildComponent<SpriteText>(bg, "_txtPriceGold");
        _txtIngredients = FindChildComponent<SpriteText>(bg, "_txtIngredients");
        AddInputDelegate<UIButton>(bg, "_btnCompose", OnClickCompose);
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
        if (_uiBag == null)
        {
            _uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipLevelUp, InventoryCategory.Equip);
        }
        _targetEquip = targetEquip;
        _ingredients.Clear();
        Refresh();
        Open();
    }

    /// <summary>
    /// Picks equip from the bag: the target while none is set, else an ingredient; picking a
    /// chosen ingredient again takes it back. Worn items are no ingredients.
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
        else if (equip != _targetEquip && !equip.IsEquiped && !HasSelectedItem)
        {
            _ingredients.Add(equip);
        }
        Refresh();
    }

    /// <summary>
    /// Shows the target with the level its ingredients would give and their price.
    /// </summary>
    public override void Refresh()
    {
        if (_targetEquip == null || !_composeController.SetBaseItem(_targetEquip._ItemSerialCode))
        {
            return;
        }
        _targetEquip = _composeController._BaseItem;
        _composeController.SetResourceItem(_ingredients.ConvertAll(i => new ResourceItemInfo(i._ItemSerialCode, 1)).ToArray());
        _uiTarget.SetData(_targetEquip);
        _txtLevel.Text = "Lv " + _targetEquip._Level + " -> Lv " + _composeController._ExpectComposeItem._Level;
        _txtPriceGold.Text = _composeController._PriceGold.ToString("N0");
        _txtIngredients.Text = _ingredients.Count + " / " + IngredientSlotCount;
    }

    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        if (_targetEquip == null || _ingredients.Count == 0)
        {
            return;
        }
        EquipmentItem prev = _targetEquip.Clone() as EquipmentItem;
        string serial = _targetEquip._ItemSerialCode;
        int price = _composeController._PriceGold;
        if (!_composeController.ComposeItem(true))
        {
            return;
        }
        ProtocolManager.Instance.itemProtocol.RequestInvenItems((isSuccess) =>
        {
            _targetEquip = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial) as EquipmentItem;
            _ingredients.Clear();
            if (isSuccess && _targetEquip != null && _targetEquip._Exp != prev._Exp)
            {
                Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
                hero.SetProperty_gold(hero._Info._Gold._Value - price);
                UIEquipUpgradeResult.Create(UIEquipUpgradeResult.ResultType.Compose, _targetEquip, prev);
            }
            Refresh();
            if (_uiBag != null)
            {
                _uiBag.SetPage(true);
            }
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
        });
    }
}
